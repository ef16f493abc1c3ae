/*
 * Builds a form-encoded POST that names a host service method with JSON-encoded arguments, sends
 * it to the application's origin and raises Completed with the decoded reply. PrepareInvoke must
 * run before InvokeService, which posts the stored form. The completion callback reads resultType
 * from the instance when the reply arrives, so preparing another call before then changes how that
 * reply is decoded.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using RTMDemo.Frame;

namespace SyraTec.Silverlight.Frame.Client
{
    /// <summary>
    /// 调用宿主服务：POST 到 程序来源地址/SyraTec.Silverlight.Host.WCF.服务名，
    /// 表单 MethodKey=路径.方法名，p0..pn 为各参数的 JSON
    /// </summary>
    public class ServiceInvoker
    {
        private const string HostNamespace = "SyraTec.Silverlight.Host.WCF";

        public event ServiceEventHandler Completed;

        private string path;
        private string form;
        private Type resultType;

        public void PrepareInvoke(string service, string method, Type resultType, params object[] args)
        {
            this.path = HostNamespace + "." + service;
            this.resultType = resultType;
            // Example: service MenuService with method GetAllMenu gives
            // MethodKey=SyraTec.Silverlight.Host.WCF.MenuService.GetAllMenu.
            StringBuilder sb = new StringBuilder("MethodKey=" + HttpUtility.UrlEncode(path + "." + method));
            for (int i = 0; i < args.Length; i++)
            {
                MemoryStream ms = new MemoryStream();
                // Each argument is serialized by its runtime type, so a null argument throws here;
                // with no arguments the form holds only MethodKey.
                new DataContractJsonSerializer(args[i].GetType()).WriteObject(ms, args[i]);
                string json = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
                sb.AppendFormat("&p{0}={1}", i, HttpUtility.UrlEncode(json));
            }
            this.form = sb.ToString();
        }

        public void InvokeService()
        {
            WebClient client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            // 在界面线程上调用，完成事件也回到界面线程
            client.UploadStringCompleted += (sender, e) =>
            {
                // 宿主回答错误状态或无法连接时抛出该错误，不作为完成报告
                if (e.Error != null)
                    throw e.Error;
                ServiceEventArgs args = new ServiceEventArgs();
                if (resultType != null)
                {
                    MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(e.Result));
                    args.Result = new DataContractJsonSerializer(resultType).ReadObject(ms);
                }
                // The event is raised without a null check, so a handler must be attached before
                // the reply arrives.
                Completed(this, args);
            };
            // The leading slash resolves against the root of the origin, dropping the folder the
            // application package was loaded from.
            client.UploadStringAsync(new Uri(Application.Current.Host.Source, "/" + path), "POST", form);
        }
    }
}
