/*
 * Serves one routed request. It looks up the method named by the MethodKey request value and turns
 * each form field whose name starts with p into an argument. It then calls the method on a new
 * instance of the service type and writes the return value as JSON. Fields are sorted by name, so
 * p0 becomes the first parameter, p1 the second, and so on. Any failure along the way, including
 * an unknown method key, ends in a 500 response with a fixed text body.
 */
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
                // WCFHttpModule creates a new handler for every matching request, so ASP.NET is
                // told not to pool instances.
                return false;
            }
        }
      
        public WCFHandler(Type serviceType) { ServiceType = serviceType; }

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                List<object> parameters = new List<object>();
                
                JavaScriptSerializer js = new JavaScriptSerializer();

                string methodKey = context.Request["MethodKey"];
                MethodInfo method = WCFRouteTable.GetMethodInfo(methodKey);
                MethodInvoker methodInvoker = new MethodInvoker(method);

                var parameterInfos = method.GetParameters();

                var allParamName = (from key in context.Request.Form.AllKeys orderby key select key).ToArray();
                int index = 0;
                for (int i = 0; i < allParamName.Length; i++)
                {
                    if (string.IsNullOrEmpty(allParamName[i]))
                    {
                        continue;
                    }
                    // The running index, not i, picks the parameter type, so non-p fields do not
                    // shift the mapping; more p fields than parameters throw and end in the 500
                    // path.
                    if (allParamName[i].StartsWith("p"))
                    {
                        string strJson = context.Request[allParamName[i]];
                        //先按 JSON 解析一次，格式不对时抛出
                        js.Deserialize<object>(strJson);
                        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(strJson));
                        DataContractJsonSerializer ser = new DataContractJsonSerializer(parameterInfos[index].ParameterType);
                        object value = ser.ReadObject(ms);
                        parameters.Add(value);
                        index++;

                    }
                }
                object instance = Activator.CreateInstance(ServiceType);
                object returnValue = methodInvoker.Execute(instance, parameters.ToArray());
                string result = js.Serialize(returnValue);
                // Clears anything already buffered so the body holds only the JSON text.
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
