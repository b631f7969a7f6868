using System;
using System.Net;
using System.Net.Sockets;

namespace MTEngine.Tests
{
    /// <summary>
    /// 在本进程内启动翻译服务器替身 并把引擎的网址指向它
    /// </summary>
    public class TranslateServerFixture : IDisposable
    {
        public string address;
        private TranslateServer.Server server;

        public TranslateServerFixture()
        {
            int port = FreePort();
            address = "http://127.0.0.1:" + port;
            server = new TranslateServer.Server(port);
            server.Start();
        }

        /// <summary>
        /// 本机一个未被占用的端口
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// 把网址的主机换成address 保留路径和查询
        /// </summary>
        public static string PointAt(string url, string address)
        {
            return address + url.Substring(url.IndexOf('/', url.IndexOf("//") + 2));
        }

        /// <summary>
        /// 初始化的MTEngine 用户与验证码为CheckUser接受的一对 各引擎网址指向address
        /// </summary>
        public static global::MTEngine.MTEngine NewEngine(string address)
        {
            global::MTEngine.MTEngine engine = new global::MTEngine.MTEngine();
            engine.Init();
            engine.user = "abc";
            engine.checkstring = "123456";
            engine.mtGoogle.webApiUrl = PointAt(engine.mtGoogle.webApiUrl, address);
            engine.mtGoogle.webRequestUrl = PointAt(engine.mtGoogle.webRequestUrl, address);
            engine.mtYahoo.webApiUrl = PointAt(engine.mtYahoo.webApiUrl, address);
            engine.mtYahoo.webRequestUrl = PointAt(engine.mtYahoo.webRequestUrl, address);
            engine.mtMicrosoft.webApiUrl = PointAt(engine.mtMicrosoft.webApiUrl, address);
            engine.mtMicrosoft.webRequestUrl = PointAt(engine.mtMicrosoft.webRequestUrl, address);
            return engine;
        }

        public void Dispose()
        {
            server.Stop();
        }
    }
}
