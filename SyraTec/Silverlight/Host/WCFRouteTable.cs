/*
 * Builds two lookup tables from this assembly once per application domain. The first holds every
 * type under the service namespace, keyed by full name. The second holds every public method of
 * those types, keyed by full type name plus method name. WCFHttpModule finds the service type from
 * the request path, and WCFHandler finds the method from MethodKey; both get null for an unknown
 * key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
namespace SyraTec.Silverlight.Host
{
    public class WCFRouteTable
    {
        //存储类的信息  key是完整名，value是类本身
        private static Dictionary<string,Type> routeService = new Dictionary<string,Type>();
        //存储得到的方法  key是类名.方法名，value是相应的方法
        private static Dictionary<string, MethodInfo> routeMethods = new Dictionary<string, MethodInfo>();
        static WCFRouteTable()
        {
            Assembly currentAssembly=typeof(WCFRouteTable).Assembly;
            Type[] results=currentAssembly.GetTypes();

            foreach (Type type in results)
            {
                // The trailing dot limits registration to types inside that namespace, such as its
                // MenuService class.
                if(type.FullName.StartsWith("SyraTec.Silverlight.Host.WCF."))
                {
                    routeService.Add(type.FullName, type);
                    // GetMethods returns public instance and static methods, inherited ones such
                    // as ToString included, so those are routable too. A second overload with the
                    // same name reaches Add with an existing key, which throws from this static
                    // constructor.
                    MethodInfo[] methodResults = type.GetMethods();
                    foreach (MethodInfo method in methodResults)
                    {
                        string key = string.Format("{0}.{1}", type.FullName, method.Name);
                        routeMethods.Add(key,method);
                    }
                }
            }
        }

        public static Type GetWCFType(string key)
        {
            Type wcfType=null;
            if (routeService.ContainsKey(key))
            {
                wcfType=routeService[key];
            }
            return wcfType;
        }

        public static MethodInfo GetMethodInfo(string key)
        {
            MethodInfo method = null;
            if (routeMethods.ContainsKey(key))
            {
                method = routeMethods[key];
            }
            return method;
        }
    }
}
