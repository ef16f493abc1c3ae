/*
 * Serves one routed request. It looks up the method named by the MethodKey request value and
 * deserializes form fields whose names start with p into that method's parameters. It then calls
 * the method on a fresh instance of the service type and writes the result back as UTF-8 JSON. Any
 * exception along the way becomes a 500 response with a fixed text body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Text;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
namespace SyraTec.Silverlight.Host
{
    /// <summary>
    /// 请求的处理 所有对象的请求都会先经过这个方法 
    /// </summary>
    public class WCFHandler : IHttpHandler
    {
        public Type ServiceType { get; private set; }
        public bool IsReusable
        {
            // False because WCFHttpModule builds a new handler for each request, carrying that
            // request's service type.
            get { return false; }
        }
        public WCFHandler(Type serviceType)
        {
            this.ServiceType = serviceType;
        }
        public void ProcessRequest(HttpContext context)
        {
            try
            {
                //使用key带有方法的数据 获取到这个方法  MethodInfo
                List<object> parameters = new List<object>();
                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                string methodKey = context.Request["MethodKey"];
                MethodInfo methodInfo = WCFRouteTable.GetMethodInfo(methodKey);
                //执行方法并传入参数    MethodInvoker 方法的执行内部完成  检测 和执行
                MethodInvoker  methodInvoker = new MethodInvoker(methodInfo);
                // 获取参数信息
                ParameterInfo[] paraInfos = methodInfo.GetParameters();
                // 处理传递后的数据
                string[] keyArray =context.Request.Form.AllKeys.OrderBy(m=>m).ToArray();
                // index counts only the p fields taken so far and picks the next ParameterInfo, so
                // sorted key order decides which field feeds which parameter. For example, keys
                // p0, p1 and MethodKey sort to MethodKey, p0, p1 and fill parameters 0 and 1.
                int index = 0;
                for (int i = 0; i < keyArray.Length; i++)
                {
                    if (string.IsNullOrEmpty(keyArray[i])) continue;
                    // Only fields whose names begin with p are treated as arguments; others, such
                    // as MethodKey, are skipped.
                    if (keyArray[i].StartsWith("p"))
                    {
                        string valueString = context.Request[keyArray[i]];
                        // 先按 JSON 解析一次，格式不对时抛出
                        jsonSerializer.Deserialize<object>(valueString);
                        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(valueString));
                        // The target type comes from the parameter at the current index, so
                        // DataContractJsonSerializer builds the typed value, while
                        // JavaScriptSerializer above only checks the text.
                        DataContractJsonSerializer dataSerializer = new DataContractJsonSerializer(paraInfos[index].ParameterType);
                        object value = dataSerializer.ReadObject(ms);
                        parameters.Add(value);
                        index++;
                    }   
                }
                // A new service instance is made per request, which requires a public
                // parameterless constructor on the service type.
                object instance = Activator.CreateInstance(this.ServiceType);
                //parameters 要传入到对应的服务端方法中的参数（已经反序列化了）
                object result = methodInvoker.Execute(instance, parameters.ToArray());
                //将返回的结果 转换为json格式的字符串 输出
                string resultString = jsonSerializer.Serialize(result);
                // Clears earlier buffered output so the body holds only the JSON result.
                context.Response.ClearContent();
                context.Response.ContentEncoding = Encoding.UTF8;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.Write(resultString);
                context.Response.Flush();
            }
            catch
            {
                // Failures in lookup, deserialization, invocation and serialization all end up
                // here.
                context.Response.StatusCode = 500;
                context.Response.Write("我们不提供此服务的元数据~<br />");
                context.Response.Write("blog.example/author~<br />");
            }
        }
    }
}
