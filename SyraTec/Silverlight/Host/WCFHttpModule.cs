/*
 * Sends each request whose path names a registered service class to a WCFHandler for that class
 * and leaves every other request to the normal pipeline.
 */
using System;
using System.Collections.Generic;
using System.Web;
namespace SyraTec.Silverlight.Host
{
    /// <summary>
    /// http消息主体提取的解析构造模块
    /// </summary>
    public class WCFHttpModule : IHttpModule
    {
        public void Dispose()
        {

        }
        public void Init(HttpApplication context)
        {
            context.BeginRequest += (sender, args) =>
            {
                // Strips the leading ~/ from the app-relative path, so a request for MenuService's
                // full type name yields the exact key used in the route table.
                string path = HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath.Remove(0, 2);
                Type wcfType = WCFRouteTable.GetWCFType(path);
                if (null == wcfType)
                {
                    return;
                }
                // RemapHandler during BeginRequest makes ASP.NET run this handler instead of the
                // one mapped for the path.
                IHttpHandler wcfHandler = new WCFHandler(wcfType);
                context.Context.RemapHandler(wcfHandler);
            };
        }
    }
}
