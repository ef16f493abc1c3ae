/*
 * Starts the xsp4 front end under mono on port 8093 for the web folder and waits until it answers.
 * It then posts forms of the shape ServiceInvoker builds: MethodKey names
 * namespace.WCF.service.method, and fields p0, p1 and so on hold the JSON arguments. Tests fed
 * from Hosts run once for each of the two namespaces. All tests share one server process and its
 * database, so each test deletes the menu rows it adds, and the process is killed after the last
 * test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using NUnit.Framework;

namespace RTMDemo.Host.Tests
{
    /// <summary>
    /// 启动 web/ 应用（Web.config 注册两个 WCFHttpModule），经 HTTP POST 调用服务
    /// </summary>
    [TestFixture]
    public class HostTests
    {
        const string Url = "http://127.0.0.1:8093/";
        static readonly string[] Hosts = { "RTMDemo.Host", "SyraTec.Silverlight.Host" };
        Process server;
        HttpClient client = new HttpClient();

        [OneTimeSetUp]
        public void Start()
        {
            string web = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../web"));
            server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}/bin/xsp4.exe\" --address 127.0.0.1 --port 8093 --root \"{0}\"", web)) { UseShellExecute = false });
            // This makes up to 100 tries 200 ms apart, about 20 seconds in all. Any HTTP reply
            // ends the wait, even one with an error status, because only a failed connection makes
            // GetAsync throw.
            for (int i = 0; i < 100; i++)
            {
                try { client.GetAsync(Url).Wait(); return; }
                catch (AggregateException) { Thread.Sleep(200); }
            }
            Assert.Fail("host did not start");
        }

        [OneTimeTearDown]
        public void Stop()
        {
            server.Kill();
        }

        HttpResponseMessage Send(string path, string methodKey, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("MethodKey", methodKey) };
            // Fields come as name, value pairs, so an odd count runs past the end of the array.
            for (int i = 0; i < fields.Length; i += 2)
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return client.PostAsync(Url + path, new FormUrlEncodedContent(form)).Result;
        }

        string Call(string ns, string service, string method, params string[] args)
        {
            var fields = new List<string>();
            // For example, two arguments become p0 and p1; the same namespace.WCF.service path
            // serves both as the URL and as the prefix of MethodKey.
            for (int i = 0; i < args.Length; i++) { fields.Add("p" + i); fields.Add(args[i]); }
            string path = ns + ".WCF." + service;
            return Send(path, path + "." + method, fields.ToArray()).Content.ReadAsStringAsync().Result;
        }

        static string Menu(Guid id, string name, int order)
        {
            // The fields are built in the host's output order because the tests match replies by
            // substring; name goes in unescaped, so it must contain no quote or backslash.
            return "{\"Id\":\"" + id + "\",\"ParentId\":\"" + Guid.Empty + "\",\"MenuName\":\"" + name + "\",\"Url\":\"Pages.Sys.MenuLE\",\"MenuDes\":\"说明\",\"OrderNum\":" + order + "}";
        }

        [TestCaseSource(nameof(Hosts))]
        public void MenuServiceAddsListsUpdatesAndDeletes(string ns)
        {
            Guid id = Guid.NewGuid();
            // Methods without a result reply with the JSON text null.
            Assert.AreEqual("null", Call(ns, "MenuService", "AddMenu", Menu(id, "菜单", 3)));
            StringAssert.Contains(Menu(id, "菜单", 3), Call(ns, "MenuService", "GetAllMenu"));

            Assert.AreEqual("null", Call(ns, "MenuService", "UpdateMenu", Menu(id, "改名", 5)));
            string all = Call(ns, "MenuService", "GetAllMenu");
            StringAssert.Contains(Menu(id, "改名", 5), all);
            StringAssert.DoesNotContain("\"菜单\"", all);

            // DelMenu takes a Guid, so it is sent as a quoted JSON string.
            Assert.AreEqual("null", Call(ns, "MenuService", "DelMenu", "\"" + id + "\""));
            StringAssert.DoesNotContain(id.ToString(), Call(ns, "MenuService", "GetAllMenu"));
        }

        [TestCaseSource(nameof(Hosts))]
        public void TestServiceMethodsReturnNull(string ns)
        {
            Assert.AreEqual("null", Call(ns, "testService", "mytestService", "[\"a\",\"b\"]"));
            Assert.AreEqual("null", Call(ns, "testService", "mytestServiceaaa", "[\"a\"]"));
        }

        [TestCaseSource(nameof(Hosts))]
        public void UnknownMethodBadParametersOrAFailingServiceGetTheErrorReply(string ns)
        {
            string path = ns + ".WCF.MenuService";
            Guid id = Guid.NewGuid();
            // The row is added first so that the last request below repeats its Id.
            Call(ns, "MenuService", "AddMenu", Menu(id, "重复", 1));
            foreach (var res in new[] {
                Send(path, path + ".NoSuchMethod"),
                // p0 不是 Guid 的 JSON；多出的 p1 没有对应的参数；同一 Id 再次增加时服务抛出异常
                Send(path, path + ".DelMenu", "p0", "12"),
                Send(path, path + ".DelMenu", "p0", "\"" + Guid.NewGuid() + "\"", "p1", "1"),
                Send(path, path + ".AddMenu", "p0", Menu(id, "重复", 1)) })
            {
                // Every bad request must give status 500 and a body that begins with this message.
                Assert.AreEqual(HttpStatusCode.InternalServerError, res.StatusCode);
                StringAssert.StartsWith("我们不提供此服务的元数据", res.Content.ReadAsStringAsync().Result);
            }
            Call(ns, "MenuService", "DelMenu", "\"" + id + "\"");
        }

        [Test]
        public void OnlyFieldsNamedPAreParameters()
        {
            Guid id = Guid.NewGuid();
            string path = "RTMDemo.Host.WCF.MenuService";
            // The extra field x is ignored and p0 still reaches AddMenu; this test runs against
            // RTMDemo.Host only.
            Assert.AreEqual("null", Send(path, path + ".AddMenu", "x", "1", "p0", Menu(id, "字段", 1)).Content.ReadAsStringAsync().Result);
            StringAssert.Contains(id.ToString(), Call("RTMDemo.Host", "MenuService", "GetAllMenu"));
            Call("RTMDemo.Host", "MenuService", "DelMenu", "\"" + id + "\"");
        }

        [Test]
        public void PathNamingNoServiceIsLeftToThePipeline()
        {
            // A GET to a path that names no service gets 404, even though its query carries a
            // valid MethodKey.
            var res = client.GetAsync(Url + "RTMDemo.Host.WCF.NoService?MethodKey=RTMDemo.Host.WCF.MenuService.GetAllMenu").Result;
            Assert.AreEqual(HttpStatusCode.NotFound, res.StatusCode);
            // 服务路径在另一个命名空间的模块中同样被处理
            Assert.AreEqual(HttpStatusCode.OK, Send("SyraTec.Silverlight.Host.WCF.MenuService", "SyraTec.Silverlight.Host.WCF.MenuService.GetAllMenu").StatusCode);
        }
    }
}
