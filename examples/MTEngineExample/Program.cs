/*
 * Command-line example that sets up an MTEngine with the user and checkstring arguments,
 * optionally redirects every engine URL to another server, maps the two language numbers to that
 * engine's language codes, then prints the code pair and the translated text before calling
 * Destroy.
 */
using System;

namespace MTEngineExample
{
    /// <summary>
    /// MTEngine 调用示例
    /// 参数: user checkstring engine sLanNum tLanNum text [server]
    /// </summary>
    public class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 6)
            {
                Console.WriteLine("usage: MTEngineExample user checkstring engine sLanNum tLanNum text [server]");
                return;
            }
            MTEngine.MTEngine engine = new MTEngine.MTEngine();
            engine.Init();
            engine.user = args[0];
            engine.checkstring = args[1];
            if (args.Length > 6)
            {
                // The optional seventh argument is the server; without it the engines keep the
                // URLs they already have.
                PointAt(engine, args[6]);
            }
            //根据语言编号得到引擎的语言编码
            string sLan = engine.GetLanNameByLanNum(args[3], args[2]);
            string tLan = engine.GetLanNameByLanNum(args[4], args[2]);
            Console.WriteLine(sLan + " -> " + tLan);
            Console.WriteLine(engine.TranslateText(args[5], sLan, tLan, args[2]));
            engine.Destroy();
        }

        /// <summary>
        /// 把各引擎的网址指向指定的服务器 保留路径和查询
        /// </summary>
        /// <param name="engine">已初始化的MTEngine对象</param>
        /// <param name="server">服务器地址 如http://127.0.0.1:8080</param>
        public static void PointAt(MTEngine.MTEngine engine, string server)
        {
            engine.mtGoogle.webApiUrl = PointAt(engine.mtGoogle.webApiUrl, server);
            engine.mtGoogle.webRequestUrl = PointAt(engine.mtGoogle.webRequestUrl, server);
            engine.mtYahoo.webApiUrl = PointAt(engine.mtYahoo.webApiUrl, server);
            engine.mtYahoo.webRequestUrl = PointAt(engine.mtYahoo.webRequestUrl, server);
            engine.mtMicrosoft.webApiUrl = PointAt(engine.mtMicrosoft.webApiUrl, server);
            engine.mtMicrosoft.webRequestUrl = PointAt(engine.mtMicrosoft.webRequestUrl, server);
        }

        private static string PointAt(string url, string server)
        {
            return server.TrimEnd('/') + url.Substring(url.IndexOf('/', url.IndexOf("//") + 2));
        }
    }
}
