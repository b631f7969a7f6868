/*
 * Translates text through the endpoints in webApiUrl and webRequestUrl, with GetTransByWebBrowser
 * choosing the path. One path sends a GET to the web API, whose whole reply must be a single JSON
 * string. The other navigates the shared browser form and scrapes the OutputText element from the
 * page. Both first pass CheckUser and the argument checks, and both fall back to the source text
 * when nothing can be extracted. TranslateTextByWebRequest sends a POST but returns the request
 * URL rather than a translation, and TranslateText does not call it. GetLanNameByLanNum resolves
 * numeric ids from LanNameCn to this service's codes.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Web;                 // For HttpUtility.UrlEncode method
using System.Windows.Forms;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace MTEngine
{
    /// <summary>
    /// Microsoft machine translate api class
    /// 该类对象可以实现微软的机器翻译功能
    /// </summary>
    public class MTMicrosoft
    {
        /// <summary>
        ///  自动机器翻译用户
        /// </summary>
        public string user = "";
        /// <summary>
        /// 机器翻译用户验证码字符串
        /// </summary>
        public string checkstring = "";
        /// <summary>
        ///  发送翻译超时时间（单位：毫秒）如输入0则将设为默认值
        /// </summary>
        public int timeout = 5000;

        private bool inited;

        /// <summary>
        /// web浏览组件对象
        /// </summary>
        public frmWebBrowser webBrowser; //web浏览组件对象

        /// <summary>
        /// 是否web浏览组件方式获得翻译结果
        /// </summary>
        public bool GetTransByWebBrowser;

        /// <summary>
        /// web api翻译网址 {0}源语言 {1}目的语言 {2}源文本
        /// </summary>
        public string webApiUrl = "http://api.microsofttranslator.com/v2/Ajax.svc/Translate?appId=YOUR_APP_ID&from={0}&to={1}&text={2}";

        /// <summary>
        /// HttpWebRequest方式翻译网址
        /// </summary>
        public string webRequestUrl = "http://api.microsofttranslator.com/v2/Http.svc/Translate?appId=YOUR_APP_ID&";

        /// <summary>
        /// 初始化该对象 
        /// 建议程序开始或加载时运行一次
        /// </summary>
        public void Init()
        {
            // Only sets the flag; nothing else is prepared, and the translation methods do not
            // check it.
            inited = true;
        }

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断 ，适用于自动机器翻译用户 自动翻译对象（存储过程）
        /// </summary>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <returns>返回翻译后的目的文本</returns>
        public string TranslateText(string text, string sLan, string tLan)
        {
            //初始化参数
            string resultText = TranslateText(user, text, sLan, tLan, timeout, checkstring);
            return resultText;
        }

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断 ，适用于自动机器翻译用户 自动翻译对象（存储过程）
        /// </summary>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <returns>返回翻译后的目的文本</returns>
        public string TranslateText(string text, string sLan, string tLan, int timeout)
        {
            string resultText = TranslateText(user, text, sLan, tLan, timeout, checkstring);
            return resultText;
        }

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断
        /// </summary>
        /// <param name="user">翻译用户user系统自动判断</param>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于微软机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns>返回翻译后的目的文本</returns>
        public string TranslateText(string user, string text, string sLan, string tLan, int timeout, string checkstring)
        {
            // One attempt on the chosen path with no retry; any exception returns the source text.
            string resultText = text;
            try
            {
                //通过api返回翻译结果
                if (!GetTransByWebBrowser)
                {
                    resultText = TranslateTextByWebApi(user, text, sLan, tLan, timeout, checkstring);
                }
                else//通过浏览器域名返回翻译结果
                {
                    resultText = TranslateTextByWebBrowser(user, text, sLan, tLan, timeout, checkstring);
                }
            }
            catch
            {

            }
            return resultText;
        }

        /// <summary>
        /// 通过HttpWebRequest类返回翻译结果  微软暂未支持
        /// </summary>
        /// <param name="user">翻译用户user系统自动判断</param>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于微软机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns></returns>
        public string TranslateTextByWebRequest(string user, string text, string sLan, string tLan, int timeout, string checkstring)
        {
            //返回文本
            if (!CheckUser(user, checkstring))
            {
                // A failed user check returns the source text before the null checks, so a null
                // text passes straight through.
                return text;
            }

            if (timeout <= 0)
            {
                timeout = 5000;
            }


            if (sLan == null | tLan == null | text == null)//不支持翻译
            {
                return "";
            }
            if (sLan.Length < 1 | tLan.Length < 1 | text.Length < 1)//不支持翻译
            {
                return text;
            }
            Application.DoEvents();
            //----------------------

            string url = webRequestUrl;
            // The same parameters go into the query string after the fixed prefix in webRequestUrl
            // and also into the request body. Example: from "en", to "de", text "a b" gives
            // "from=en&to=de&text=a+b" in both places.
            string postStr = "from={0}&to={1}&text={2}";
            postStr = string.Format(postStr, sLan, tLan, HttpUtility.UrlEncode(text, Encoding.UTF8));
            url += postStr;
            HttpWebRequest httpwebrequest = null;
            // Creation errors are swallowed, leaving httpwebrequest null so the ContentLength
            // assignment below throws out of the method; the finally only closes the stream.
            try
            {
                httpwebrequest = (HttpWebRequest)WebRequest.Create(url);	//目的地址  
                httpwebrequest.Method = "POST";
                httpwebrequest.ContentType = "text/plain";
                httpwebrequest.SendChunked = true;
                httpwebrequest.Timeout = timeout;//超时时间(单位：毫秒)
            }
            catch
            {
            }
            // The body bytes come from the URL-encoded parameter string, which is ASCII, so the
            // count equals its length.
            byte[] bs = Encoding.UTF8.GetBytes(postStr);
            Stream stream = null;
            try
            {
                httpwebrequest.ContentLength = bs.Length;
                stream = httpwebrequest.GetRequestStream();
                stream.Write(bs, 0, bs.Length);//创建请求的输出流 
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();		//关闭响应请求流
                }
            }
            //根据请求得到HttpWebResponse对象
            try
            {
                // The response is read to its end and discarded, and any error status or network
                // failure is swallowed.
                WebResponse webResponse = httpwebrequest.GetResponse();//返回请求响应信息
                Stream respStream = webResponse.GetResponseStream();
                StreamReader reader = new StreamReader(respStream);
                reader.ReadToEnd();
            }
            catch
            {

            }
            // The result is the full request URL including the encoded parameters, not translated
            // text, whether or not the request succeeded.
            Application.DoEvents();
            //返回请求地址
            return url;
        }

        /// <summary>
        /// 通过WebBrowse域名方式返回翻译结果
        /// </summary>
        /// <param name="user">翻译用户user系统自动判断</param>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于微软机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns></returns>
        public string TranslateTextByWebBrowser(string user, string text, string sLan, string tLan, int timeout, string checkstring)
        {
            //返回文本
            if (!CheckUser(user, checkstring))
            {
                return text;
            }

            if (timeout <= 0)
            {
                timeout = 5000;
            }


            if (sLan == null | tLan == null | text == null)//不支持翻译
            {
                return "";
            }
            if (sLan.Length < 1 | tLan.Length < 1 | text.Length < 1)//不支持翻译
            {
                return text;
            }
            string resultText = text;
            // A null browser form returns the source text. This check comes after the argument
            // checks, so null arguments still yield an empty string.
            if (webBrowser == null)
            {
                return resultText;
            }
            //----------------------
            string url = "http://www.microsofttranslator.com/Default.aspx?";
            // The parameters are appended to the page address and also passed as Navigate's second
            // argument, so both carry the same from, to and encoded text.
            string postStr = "from={0}&to={1}&text={2}";
            postStr = string.Format(postStr, sLan, tLan, HttpUtility.UrlEncode(text, Encoding.UTF8));
            try
            {
                // Cleared first, so only a fresh completion signal from the form ends the wait
                // early.
                webBrowser.NavFinished = false;
                webBrowser.Navigate(url + postStr,postStr);
            }
            catch
            {
                return resultText;//false
            }
            Application.DoEvents();
            // Same 50 ms polling as the other engines, and nowTime counts sleep time only. With
            // timeout 1000 the loop stops after 21 passes at 1050 even if the page never finishes,
            // and real elapsed time can be longer because of the DoEvents calls.
            int nowTime = 0;
            do
            {
                Application.DoEvents();
                Thread.Sleep(50);
                nowTime += 50;
                Application.DoEvents();
            } while (!((webBrowser.NavFinished) | (nowTime > timeout)));

            Application.DoEvents();
            //返回翻译结果
            string htmlText = webBrowser.GetHtmlDocText();

            // Whatever HTML is present after the wait is used, even if loading did not finish; an
            // empty document returns the source text.
            if (htmlText.Length < 1)
            {
                return resultText;//false
            }

            // A page without an OutputText element gives an empty parse, which is replaced by the
            // source text below.
            resultText = GetTranslationFromResult2(htmlText);

            if (resultText.Length < 1)
            {
                resultText = text;
            }
            return resultText;
        }

        /// <summary>
        /// 从字符串中抽取翻译的目的文本
        /// </summary>
        /// <param name="rText"></param>
        /// <returns></returns>
        public string GetTranslationFromResult(string rText)
        {
            string unknowString = "";
            string translation = unknowString;
            if (rText == null)
            {
                return translation;
            }
            if (rText.Length < 1)
            {
                return translation;
            }

            return translation;
        }

        /// <summary>
        /// 从字符串中抽取翻译的目的文本
        /// </summary>
        /// <param name="rText"></param>
        /// <returns></returns>
        public string GetTranslationFromResult2(string rText)
        {
            string unknowString = "";
            string translation = unknowString;
            if (rText == null)
            {
                return translation;
            }
            if (rText.Length < 1)
            {
                return translation;
            }

            //<div id=OutputText ...>Machine translation engine based on ...</div>

            try
            {
                int startindex = 1; //len('>') = 1
                int curindex = 0;
                int endindex = 1;
                // Matches the first "id=OutputText" case-sensitively and unquoted; a quoted
                // attribute value is not found and yields an empty string.
                curindex = rText.IndexOf("id=OutputText");
                if (curindex < 0)//没有找到 直接返回原文本
                {
                    return translation;
                }
                // The marker is 13 characters, so curindex + 12 is its last character and the next
                // '>' closes the tag. Example: <div id=OutputText dir=ltr>Hallo</div> yields
                // "Hallo".
                curindex = rText.IndexOf(">", curindex + 12);
                endindex = rText.IndexOf("</", curindex + startindex);
                // Requires at least one character between the '>' and the first following "</",
                // and both searches must have succeeded; otherwise the result stays empty.
                if ((endindex - curindex > startindex) & (curindex >= 0) & (endindex > 0))
                {
                    translation = rText.Substring(curindex + startindex, endindex - curindex - startindex);
                }
                // If the element's text begins with a nested span, only what follows that span's
                // first '>' is kept. For example, <span lang="de">Hallo becomes "Hallo", while a
                // cut span with no '>' gives "".
                if (translation.Trim().ToLower().StartsWith("<span"))
                {
                    //根据>抽取结果 如<span....>截取后为其后的目的文本
                    translation = Share.Get2String(translation, '>');
                }
            }
            catch
            {
            }
            return translation;
        }

        /// <summary>
        /// 检查用户验证码是否у?
        /// </summary>
        /// <param name="user"></param>
        /// <param name="checkstring"></param>
        /// <returns></returns>
        public bool CheckUser(string user, string checkstring)
        {
            // Both values must match fixed literals exactly, and a null for either fails. On
            // failure every request method returns the source text without sending anything.
            bool pass = false;
            //后台直接验证
            pass = (user == "abc") && (checkstring == "123456");
            //返回
            return pass;
        }

        //语言编码|编码5英文名=中文名
        /// <summary>
        /// 语言名称中文例表
        /// </summary>
        public static string[] LanNameCn = new string[]{
                                        "1|en=英语",
                                        "2|zh-chs=中文(简体)",
                                        "10|ar=阿拉伯文",
                                        "4|ko=朝鲜语",
                                        "5|de=德语",
                                        "7|ru=俄语",
                                        "6|fr=法语",
                                        "11|nl=荷兰语",
                                        "14|pt=葡萄牙语",
                                        "3|ja=日语",
                                        "9|es=西班牙语",
                                        "8|it=意大利语",
                                        "-1|iw=希伯来语",
                                        "12|pl=波兰语",
			 							"101|zh-cht=中文(繁体)"};
        /// <summary>
        /// 语言名称英文列表
        /// </summary>
        private static string[] LanNameEn = new string[]{
                                        "english",
                                        "chinese"
            };


        /// <summary>
        /// 根据语言编码得到语言名称
        /// </summary>
        /// <param name="lanNum">语言编码</param>
        /// <returns>语言名称</returns>
        public string GetLanNameByLanNum(string lanNum)
        {
            //如果编码是null
            if (lanNum == null)
            {
                // null maps to ""; an empty string is returned as given.
                return "";
            }
            //初始化返回结果
            string lanName = lanNum;

            if (lanNum.Length <= 0)
            {
                return lanName;
            }

            string str = "";
            string strCode = "";
            string strName = "";
            // Linear scan that matches the numeric id before '|' against lanNum lower-cased and
            // trimmed, returning the code between '|' and '='. For example, "101" gives "zh-cht"
            // and "2" gives "zh-chs", while an id not in this table, such as "21", returns lanNum
            // unchanged.
            for (int i = 0; i < LanNameCn.Length; i++)
            {
                str = LanNameCn[i];
                strCode = Share.Get1String(str, '|');
                if (strCode == (lanNum.ToLower().Trim()))
                {
                    strName = Share.Get2String(str, '|');
                    lanName = Share.Get1String(strName, '=');
                    break;
                }
            }

            //返回
            return lanName;
        }


        /// <summary>
        /// 通过wep api返回翻译结果
        /// </summary>
        /// <param name="user">翻译用户user系统自动判断</param>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于微软机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns></returns>
        public string TranslateTextByWebApi(string user, string text, string sLan, string tLan, int timeout, string checkstring)
        {
            //返回文本
            if (!CheckUser(user, checkstring))
            {
                // Checks run in the same order as the other request methods: user, timeout
                // default, nulls (empty result) and empties (source text).
                return text;
            }

            if (timeout <= 0)
            {
                timeout = 5000;
            }


            if (sLan == null | tLan == null | text == null)
            {
                return "";
            }
            if (sLan.Length < 1 | tLan.Length < 1 | text.Length < 1)
            {
                return text;
            }

            //返回文本
            string resultText = text;
            // Declared before the try so the finally can close each one that was opened, each
            // Close in its own try.
            HttpWebResponse resp = null;
            Stream stream = null;
            StreamReader sr = null;
            string url = "";
            try
            {
                //微软翻译网址
                url = string.Format(webApiUrl, sLan, tLan, HttpUtility.UrlEncode(text, Encoding.UTF8));

                // GET to webApiUrl with the codes as given and the text URL-encoded as UTF-8; for
                // example text "a b" puts text=a+b in the query.
                WebRequest req = WebRequest.Create(url);
                // The current user's default credentials are offered if authentication is
                // requested.
                req.Credentials = CredentialCache.DefaultCredentials;
                req.Timeout = timeout;
                resp = (HttpWebResponse)req.GetResponse();
                stream = resp.GetResponseStream();
                sr = new StreamReader(stream);
                string result = sr.ReadToEnd();
                // GetResultFromJson swallows its own parse errors, so no inner try is needed; a
                // reply that is not a JSON string gives "".
                resultText = GetResultFromJson(result);
            }
            catch
            {

            }
            finally
            {
                try
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
                catch
                {

                }
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
                catch
                {
                }
                try
                {
                    if (resp != null)
                    {
                        resp.Close();
                    }
                }
                catch
                {

                }
            }
            // An empty extraction is replaced by the source text, so to the caller a failed or
            // non-string response looks the same as text that needed no change.
            if (resultText == "")
            {
                resultText = text;
            }
            return resultText;
        }

        /// <summary>
        /// 从json字符串得到目的文本
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string GetResultFromJson(string text)
        {
            string result = "";
            try
            {
                //使用Newtonsoft.Json解析Json字符串
                JToken jsonToken = JToken.Parse(text);
                // The whole body must be a single JSON string, for example "Bonjour" with its
                // quotes, which comes back unquoted and unescaped as Bonjour. Objects, arrays and
                // numbers give "".
                if (jsonToken.Type == JTokenType.String)
                {
                    result = (string)jsonToken;
                }
            }
            catch (Exception err)
            {
                // Parse errors are dropped and the empty result returned.
                err.Message.ToString();
            }
            return result;
        }

        /// <summary>
        /// 释放对象  资源
        /// </summary>
        public void Destroy()
        {

        }
    }
}
