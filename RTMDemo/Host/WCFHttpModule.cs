/*
 * Hooks every request at BeginRequest. When the app-relative path after the leading ~/ equals a
 * registered service type name such as RTMDemo.Host.WCF.MenuService, the request is remapped to a
 * WCFHandler for that type; other paths pass through untouched.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace RTMDemo.Host
{
    public class WCFHttpModule : IHttpModule
    {
        public void Dispose() { }

        public void Init(HttpApplication context)
        {
            context.BeginRequest += (sender, args) =>
            {
                string path= HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath.Remove(0,2);
                Type serviceType = WCFRouteTable.GetWCFType(path);

                if (null == serviceType)
                    return;

                IHttpHandler handler = new WCFHandler(serviceType);
                context.Context.RemapHandler(handler);
            };
        }
    }
}
