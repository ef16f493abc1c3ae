/*
 * Turns a reflected method into a compiled delegate once, so later calls avoid reflection. The
 * constructor builds an expression tree that takes an instance and an object array. The tree casts
 * the instance to the method's reflected type and converts each array item to the matching
 * parameter type. Execute then only forwards the instance and argument array. Void methods are
 * wrapped so every call returns an object, null in that case.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq.Expressions;

namespace SyraTec.Silverlight.Host
{
    public class MethodInvoker
    {
        /// <summary>
        /// Built once in the constructor and reused by every Execute call on this instance.
        /// </summary>
        private Func<object, object[], object> m_execute;
        /// <summary>
        /// 获取方法的调用重载
        /// </summary>
        /// <param name="methodInfo"></param>
        public MethodInvoker(MethodInfo methodInfo)
        {
            this.m_execute = this.GetExecuteDelegate(methodInfo);
        }
        /// <summary>
        /// 方法的执行
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object Execute(object instance,params object[] parameters)
        {
            // The array must hold at least as many items as the method has parameters, in order,
            // each convertible to its parameter type, or the compiled code throws.
            return this.m_execute(instance,parameters);
        }
        /// <summary>
        /// 方法的实际执行的技术分析的具体实现
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <returns></returns>
        private Func<object, object[], object> GetExecuteDelegate(MethodInfo methodInfo)
        {
            //参数信息 类似形式的表示方法的参数形式
            //对象值
            ParameterExpression instance = Expression.Parameter(typeof(object), "instance");
            //参数   参数个数
            ParameterExpression parameters = Expression.Parameter(typeof(object[]), "parameters");
            //参数信息集合
            List<Expression> parameterExpressions = new List<Expression>();
            ParameterInfo[] parameterInfos = methodInfo.GetParameters();
            //将参数值 赋值到参数信息集合中
            for (int i = 0; i < parameterInfos.Length; i++)
            {
                // For parameter i the tree reads parameters[i] and converts it. For a method (int,
                // string) this becomes (int)parameters[0] and (string)parameters[1], so boxed
                // value types are unboxed here.
                ConstantExpression constantExpression = Expression.Constant(i);
                BinaryExpression binaryExpression = Expression.ArrayIndex(parameters, constantExpression);
                UnaryExpression unaryExpression = Expression.Convert(binaryExpression, parameterInfos[i].ParameterType);
                parameterExpressions.Add(unaryExpression);
            }
            //将对象值赋值到委托中
            UnaryExpression unaryExpressionInstance = Expression.Convert(instance, methodInfo.ReflectedType);
            // Expression.Call needs a null target for static methods, so the cast instance is
            // dropped and any instance passed to Execute is ignored.
            Expression instanceExpression = methodInfo.IsStatic ? null : unaryExpressionInstance;
            MethodCallExpression methodCallExpression = Expression.Call(instanceExpression, methodInfo, parameterExpressions);
            // A void call has no value to return as object, so it is compiled as an Action and
            // wrapped to return null.
            if (methodCallExpression.Type == typeof(void))
            {
                var execute = Expression.Lambda<Action<object, object[]>>(methodCallExpression, instance, parameters).Compile();
                return (target, args) =>
                {
                    execute(target, args);
                    return null;
                };
            }
            else
            {
                // Boxes value-type results so every non-void method fits the object-returning
                // delegate.
                UnaryExpression unaryExpressionType= Expression.Convert(methodCallExpression,typeof(object));
                Expression<Func<object,object[],object>> expression= Expression.Lambda<Func<object,object[],object>>(unaryExpressionType, instance, parameters);
                return expression.Compile();
            }
        }
    }
}
