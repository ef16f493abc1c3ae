// Stand-in for xsp4's front end: Debian's mono-xsp4 4.2 cannot load on Mono 6.8 (its
// XSPWebSource needs Mono.Security.Protocol.Tls, which Mono 6 no longer ships). This serves one
// ASP.NET application on a loopback address through System.Web's own hosting and pipeline
// (Web.config, its httpModules, handlers), taking xsp4's --address, --port and --root options.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace Xsp4
{
    public class Server : MarshalByRefObject
    {
        public static void Main(string[] args)
        {
            string address = "127.0.0.1", port = "8080", root = ".";
            // Only --address, --port and --root are read, as option-value pairs; any other option
            // is skipped together with the word after it, whereas xsp4 accepts many more options.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--address") address = args[i + 1];
                else if (args[i] == "--port") port = args[i + 1];
                else if (args[i] == "--root") root = args[i + 1];
            }
            root = Path.GetFullPath(root);
            Server server = (Server)ApplicationHost.CreateApplicationHost(typeof(Server), "/", root);
            server.Run(string.Format("http://{0}:{1}/", address, port), root);
        }

        public void Run(string prefix, string root)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Listening on " + prefix + ", root " + root);
            // Requests are served one at a time on this thread until the process is killed; xsp4
            // handles them concurrently and can be stopped from the console.
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context));
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.Abort();
                }
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private HttpListenerContext context;
        private byte[] body;
        private MemoryStream output = new MemoryStream();

        public ListenerWorkerRequest(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), null)
        {
            this.context = context;
            MemoryStream ms = new MemoryStream();
            context.Request.InputStream.CopyTo(ms);
            body = ms.ToArray();
        }

        public override string GetHttpVerbName() { return context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/1.0"; }
        public override string GetRawUrl() { return context.Request.RawUrl; }
        public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }

        public override string GetKnownRequestHeader(int index)
        {
            return context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> headers = new List<string[]>();
            foreach (string name in context.Request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                    headers.Add(new string[] { name, context.Request.Headers[name] });
            }
            return headers.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            context.Response.StatusCode = statusCode;
            context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (name == "Content-Length" || name == "Transfer-Encoding" || name == "Connection")
                return;
            if (name == "Content-Type")
                context.Response.ContentType = value;
            else
                context.Response.AddHeader(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            output.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                byte[] data = new byte[length < 0 ? fs.Length - offset : length];
                fs.Seek(offset, SeekOrigin.Begin);
                SendResponseFromMemory(data, fs.Read(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Nothing is sent until EndOfRequest, which writes the whole buffered body with its
        /// length, so responses never stream as they can under xsp4.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest()
        {
            context.Response.ContentLength64 = output.Length;
            output.WriteTo(context.Response.OutputStream);
            context.Response.Close();
        }
    }
}
