using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web.Script.Serialization;
namespace RTMDemo.Host
{
    public class WCFHandler:IHttpHandler
    {

        public Type ServiceType { get; private set; }
        public bool IsReusable {
            get {
                return false;
            }
        }
      
        public WCFHandler(Type serviceType) { ServiceType = serviceType; }

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                List<object> p1 = new List<object>();
                
                JavaScriptSerializer js = new JavaScriptSerializer();

                string methodKey = context.Request["MethodKey"];
                MethodInfo m = WCFRouteTable.GetMethodInfo(methodKey);
                MethodInvoker methodInvoker = new MethodInvoker(m);

                var p = m.GetParameters();

                var allParamName = (from m1 in context.Request.Form.AllKeys orderby m1 select m1).ToArray();
                int index = 0;
                for (int i = 0; i < allParamName.Length; i++)
                {
                    if (string.IsNullOrEmpty(allParamName[i]))
                    {
                        continue;
                    }
                    if (allParamName[i].StartsWith("p"))
                    {
                        string strJson = context.Request[allParamName[i]];
                        object objGenel= js.Deserialize<object>(strJson);
                        byte[] buffer = Encoding.UTF8.GetBytes(strJson);
                        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(strJson));
                        DataContractJsonSerializer ser = new DataContractJsonSerializer(p[index].ParameterType);
                        object _p = ser.ReadObject(ms);
                        p1.Add(_p);
                        index++;

                    }
                }
                object instance = Activator.CreateInstance(ServiceType);
                object resultMethodInfo = methodInvoker.Execute(instance, p1.ToArray());
                string result = js.Serialize(resultMethodInfo);
                context.Response.ClearContent();
                context.Response.ContentEncoding = Encoding.UTF8;
                context.Response.ContentType ="application/json; charset=utf-8";
                context.Response.Write(result);
                context.Response.Flush();
             }catch {
                context.Response.StatusCode = 500;
                context.Response.Write("我们不提供此服务的元数据~<br />");
                context.Response.Write("bribenor~<br />努力成就梦想~");
            
            }
        
        }
   
    }
}
