// 替身(stand-in): Google、有道(Youdao)、Yahoo 与微软(Microsoft) 机器翻译服务器的替身，不是真正的翻译服务。
// A stand-in for the Google, Youdao, Yahoo and Microsoft translation servers, which cannot be reached here.
// 它只回答 MTEngine 各引擎发出的请求：用自带的小词表逐词翻译（英译中或中译英），每个句子是答复中的一段。
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TranslateServer
{
    /// <summary>
    /// 翻译服务器替身 绑定 127.0.0.1 的指定端口
    /// </summary>
    public class Server
    {
        /// <summary>
        /// 词表 英文=中文
        /// </summary>
        private static string[] Words = new string[]{
                                        "hello=你好",
                                        "world=世界",
                                        "this=这",
                                        "is=是",
                                        "a=一个",
                                        "test=测试",
                                        "good=好",
                                        "morning=早上",
                                        "machine=机器",
                                        "translation=翻译",
                                        "engine=引擎",
                                        "thanks=谢谢"};

        private HttpListener listener = new HttpListener();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="port">端口</param>
        public Server(int port)
        {
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 停止服务
        /// </summary>
        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    try
                    {
                        Answer(context);
                    }
                    finally
                    {
                        context.Response.Close();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 根据请求计算答复
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string rawUrl = request.RawUrl;
            int index = rawUrl.IndexOf('?');
            string path = index < 0 ? rawUrl : rawUrl.Substring(0, index);
            NameValueCollection query = HttpUtility.ParseQueryString(index < 0 ? "" : rawUrl.Substring(index + 1), Encoding.UTF8);
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string answer = null;
            // Every branch ignores the source-language parameter and picks the direction from the
            // target language alone, whereas the real services translate from the source language
            // they are given.
            if (request.HttpMethod == "GET" && path == "/translate_a/single")//google web api
            {
                JArray sentences = new JArray();
                foreach (string sentence in Sentences(query["q"]))
                {
                    sentences.Add(new JObject(new JProperty("trans", Translate(sentence, query["tl"])), new JProperty("orig", sentence)));
                }
                answer = new JObject(new JProperty("sentences", sentences)).ToString();
            }
            else if (request.HttpMethod == "POST" && path == "/")//google HttpWebRequest
            {
                NameValueCollection form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
                answer = "<html><body><span id=result_box class=\"ltr\">" + Translate(form["text"], form["tl"]) + "</span></body></html>";
            }
            else if (request.HttpMethod == "GET" && path == "/translate")//youdao web api 如 type=EN2ZH_CN
            {
                string type = query["type"];
                string tLan = type.Substring(type.IndexOf('2') + 1);
                JArray segments = new JArray();
                foreach (string sentence in Sentences(query["i"]))
                {
                    segments.Add(new JObject(new JProperty("src", sentence.Trim()), new JProperty("tgt", Translate(sentence, tLan).Trim())));
                }
                answer = new JObject(new JProperty("type", type), new JProperty("errorCode", 0), new JProperty("translateResult", new JArray((object)segments))).ToString();
            }
            else if (request.HttpMethod == "POST" && path == "/translate_txt")//yahoo HttpWebRequest 如 lp=EN_ZH_CN
            {
                string lp = query["lp"];
                string tLan = lp.Substring(lp.IndexOf('_') + 1);
                if (tLan.ToLower().StartsWith("cn_"))
                {
                    tLan = tLan.Substring(3);
                }
                answer = "<html><body><div id=\"pd\" dir=\"ltr\">\n" + Translate(query["trtext"], tLan) + "\r\n</div></body></html>";
            }
            else if (request.HttpMethod == "GET" && path == "/v2/Ajax.svc/Translate")//microsoft web api
            {
                answer = JsonConvert.ToString(Translate(query["text"], query["to"]));
            }
            else if (request.HttpMethod == "POST" && path == "/v2/Http.svc/Translate")//microsoft HttpWebRequest
            {
                answer = "<string xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">" + Translate(query["text"], query["to"]) + "</string>";
            }
            if (answer == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = answer.StartsWith("<") ? "text/html; charset=utf-8" : "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 分句 每句带其后的空白
        /// </summary>
        private static List<string> Sentences(string text)
        {
            List<string> sentences = new List<string>();
            foreach (Match match in Regex.Matches(text, @"[^.!?。！？]+[.!?。！？]*\s*"))
            {
                sentences.Add(match.Value);
            }
            return sentences;
        }

        /// <summary>
        /// 逐词翻译 目的语言以zh开头为英译中 以en开头为中译英 其他原样返回 不认识的词保留
        /// </summary>
        private static string Translate(string text, string tLan)
        {
            string target = tLan.ToLower();
            bool toChinese = target.StartsWith("zh");
            if (!toChinese && !target.StartsWith("en"))
            {
                return text;
            }
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            List<string> pattern = new List<string>();
            foreach (string pair in Words)
            {
                string[] parts = pair.Split('=');
                dictionary[toChinese ? parts[0] : parts[1]] = toChinese ? parts[1] : parts[0];
                pattern.Add(parts[1]);
            }
            if (toChinese)
            {
                string result = Regex.Replace(text, "[A-Za-z]+", m => dictionary.ContainsKey(m.Value.ToLower()) ? dictionary[m.Value.ToLower()] : m.Value);
                return Regex.Replace(result, @"(?<=[\u4e00-\u9fff])\s+(?=[\u4e00-\u9fff])", "");
            }
            pattern.Sort((x, y) => y.Length - x.Length);
            string english = Regex.Replace(text, string.Join("|", pattern), m => " " + dictionary[m.Value] + " ");
            english = Regex.Replace(english, " +", " ");
            return Regex.Replace(english, @"^ | (?=[.!?,。！？，])", "");
        }

        /// <summary>
        /// 命令行：TranslateServer 端口
        /// </summary>
        static void Main(string[] args)
        {
            Server server = new Server(int.Parse(args[0]));
            server.Start();
            Console.WriteLine("TranslateServer (stand-in) listening on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
