/*
 * Builds two lookup tables once, in the static constructor, from every type in this assembly whose
 * full name starts with RTMDemo.Host.WCF. One table is keyed by the type's full name, and the
 * other by the full name plus a method name. Both getters return null for an unknown key instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
namespace RTMDemo.Host
{
    public class WCFRouteTable
    {
        //存储WCFType的集合
        static private Dictionary<string, Type> routeService=new Dictionary<string,Type>();
        //存储MethodInfo的集合
        static private Dictionary<string, MethodInfo> routeMethods = new Dictionary<string, MethodInfo>();

        static WCFRouteTable() {
            Assembly execAssembly = typeof(WCFRouteTable).Assembly;
            Type[] types = execAssembly.GetTypes();
            foreach (Type type in types) {
                if (type.FullName.StartsWith("RTMDemo.Host.WCF.")) {
                    routeService.Add(type.FullName,type);
                    MethodInfo[] methods = type.GetMethods();
                    foreach (MethodInfo method in methods) {
                        // Keys like RTMDemo.Host.WCF.MenuService.AddMenu must be unique, since Add
                        // throws on a second public method with the same name in one type;
                        // GetMethods also returns the public methods inherited from object.
                        string key = string.Format("{0}.{1}",
                            type.FullName, method.Name);
                        routeMethods.Add(key, method);
                    }
                }
            }
        }
        public static Type GetWCFType(string key) {
            Type type = null;
            if (routeService.ContainsKey(key)) {
                type = routeService[key];
            }
            return type;
        }

        public static MethodInfo GetMethodInfo(string key) {
            MethodInfo method = null;
            if (routeMethods.ContainsKey(key)) {
                method = routeMethods[key];
            }
            return method;
        }
    }
}
