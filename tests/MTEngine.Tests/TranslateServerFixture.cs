/*
 * Runs the translate server in this process on a free loopback port for the life of one test
 * class, and builds engines whose user, checkstring and engine addresses all lead to it.
 */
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
            // The port is chosen before the server exists, so address and server always agree on
            // it.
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
            // Port 0 makes the system pick an unused port; stopping the listener frees it again
            // for the server or, when nothing binds it, as a dead address.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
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
            // Without this the engines would keep their built-in addresses and never reach the
            // local server.
            MTEngineExample.Program.PointAt(engine, address);
            return engine;
        }

        public void Dispose()
        {
            // xUnit calls this once after the last test of the class using the fixture.
            server.Stop();
        }
    }
}
