/*
 * Turns a MethodInfo into a compiled delegate that takes an untyped target and an object array, so
 * a method found by reflection can be called without reflective invoke. The constructor builds and
 * compiles an expression tree once, and Execute only forwards to it. Each array slot is cast to
 * the matching parameter type, and the target is cast to the reflected type unless the method is
 * static. The result is boxed to object, and void methods return null.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections.Generic;
namespace RTMDemo.Host
{
    public class MethodInvoker
    {
        // new一个方法，Func返回一个object类型的方法
        private Func<object, object[], object> m_execute;
        public MethodInvoker(MethodInfo methodInfo) {
            this.m_execute = GetExecuteDelegate(methodInfo);  
        }

        /// <summary>
        /// Arguments must line up by position with the method's parameters; a shorter array or a
        /// slot of the wrong type throws when the delegate runs, not at construction.
        /// </summary>
        public object Execute(object instance,params object[] parameters) {
            return m_execute(instance, parameters);
        }

        //执行方法构建器
        private Func<object, object[], object> GetExecuteDelegate(MethodInfo methodInfo)
        {
            ParameterExpression instance = Expression.Parameter(typeof(object), "instance");
            ParameterExpression parameters=Expression.Parameter(typeof(object[]), "parameters");
            List<Expression> parameterExpressionList = new List<Expression>();

            ParameterInfo[] parameterInfos = methodInfo.GetParameters();

            for (int i = 0; i < parameterInfos.Length; i++) {
                ConstantExpression index = Expression.Constant(i);
                BinaryExpression parameterObject = Expression.ArrayIndex(parameters, index);
                UnaryExpression parameterCast = Expression.Convert(parameterObject, parameterInfos[i].ParameterType);
                parameterExpressionList.Add(parameterCast);
            }

            UnaryExpression instanceCast = Expression.Convert(instance,methodInfo.ReflectedType);
            // Static methods get a null instance expression, so whatever is passed as instance is
            // ignored for them.
            Expression exp = methodInfo.IsStatic ? null : instanceCast;//判断方法类型是否是静态
            MethodCallExpression methodCallExpression = Expression.Call(exp, methodInfo, parameterExpressionList);
            if (methodCallExpression.Type == typeof(void)) {
                Action<object, object[]> execute = Expression.Lambda<Action<object, object[]>>(methodCallExpression, new ParameterExpression[] { instance, parameters }).Compile();
                return (target,args)=>{ execute(target, args); return null; }; 
            }
            else
            {
                UnaryExpression castMethodCall = Expression.Convert(methodCallExpression, typeof(object));
                return Expression.Lambda<Func<object, object[], object>>(castMethodCall, new ParameterExpression[] { instance, parameters }).Compile();
            }

        }
    }
}
