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
                string WCFPathValue= HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath.Remove(0,2);
                Type MyServiceType = WCFRouteTable.GetWCFType(WCFPathValue);

                if (null == MyServiceType)
                    return;

                IHttpHandler handler = new WCFHandler(MyServiceType);
                context.Context.RemapHandler(handler);
            };
        }
    }
}
