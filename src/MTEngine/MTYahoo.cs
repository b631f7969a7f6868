/*
 * Translates text through the endpoints in webApiUrl and webRequestUrl, with GetTransByWebBrowser
 * choosing the path. The web API path sends a GET and joins the tgt values of the first
 * translateResult group, adding spaces unless the target is ZH_CN. The browser path navigates the
 * shared form and scrapes the element with id pd. Both first pass CheckUser and the argument
 * checks and fall back to the source text when nothing is extracted. TranslateTextByWebRequest
 * posts the lp/trtext form and scrapes the quoted id variant, but TranslateText does not call it.
 * GetLanNameByLanNum maps numeric ids to this service's codes.
 */
using System;
using System.Text;
using System.Net;             // For WebRequest, HttpWebRequest, WebResponse, HttpWebResponse classes
using System.Web;                 // For HttpUtility.UrlEncode method
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace MTEngine
{
    /// <summary>
    /// yahoo machine translation api 该类对象可以实现yahoo的机器翻译功能
    /// </summary>
    public class MTYahoo
    {
        /// <summary>
        /// 自动机器翻译用户
        /// </summary>
        public string user = "";
        /// <summary>
        /// 机器翻译用户验证码字符串
        /// </summary>
        public string checkstring = "";
        /// <summary>
        /// 超时时间（单位：毫秒）	如输入0则将设为默认值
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
        public string webApiUrl = "https://fanyi.youdao.com/translate?&doctype=json&type={0}2{1}&i={2}";

        /// <summary>
        /// HttpWebRequest方式翻译网址
        /// </summary>
        public string webRequestUrl = "http://fanyi.cn.yahoo.com/translate_txt?";

        /// <summary>
        /// 初始化该对象 	建议程序开始或加载时运行一次
        /// </summary>
        public void Init()
        {
            // Only sets the flag; the translation methods do not check it.
            inited = true;
        }

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断  适用于自动机器翻译用户 自动翻译对象（存储过程）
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
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断 适用于自动机器翻译用户自动翻译对象（存储过程）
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
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于谷歌机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns>返回翻译后的目的文本</returns>
        public string TranslateText(string user, string text, string sLan, string tLan, int timeout, string checkstring)
        {
            // One attempt on the selected path with no retry; an exception from either path
            // returns the source text.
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
        /// 通过HttpWebRequest类返回翻译结果 yahoo不支持
        /// </summary>
        /// <param name="user">翻译用户user系统自动判断</param>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于谷歌机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns></returns>
        public string TranslateTextByWebRequest(string user, string text, string sLan, string tLan, int timeout, string checkstring)
        {
            //返回文本
            if (!CheckUser(user, checkstring))
            {
                // A failed user check returns text before any null check, so a null text passes
                // straight through.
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
            
            //yahoo翻译网址
            string url = webRequestUrl;
            //参数  "lp=EN_ZH&trtext=test"
            string content = "lp={0}_{1}&trtext={2}";
            // Example: sLan "EN", tLan "JA", text "a b" gives "lp=EN_JA&trtext=a+b". This string
            // is appended to webRequestUrl and also posted as the body.
            content = string.Format(content, sLan, tLan, HttpUtility.UrlEncode(text, Encoding.UTF8));
            url += content;
            HttpWebRequest httpwebrequest = null;
            // If creation throws, httpwebrequest stays null and the ContentLength assignment below
            // throws out of the method; the finally only closes the stream.
            try
            {
                httpwebrequest = (HttpWebRequest)WebRequest.Create(url);	//目的地址  
                httpwebrequest.Method = "POST";
                httpwebrequest.ContentType = "text/plain";
                httpwebrequest.Timeout = timeout;
            }
            catch
            {
            }
            // The body length is the UTF-8 byte count. After URL encoding the content is ASCII, so
            // it equals the string length.
            byte[] bs = Encoding.UTF8.GetBytes(content);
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
            string htmlText = "";
            //根据请求得到HttpWebResponse对象
            try
            {
                WebResponse webResponse = httpwebrequest.GetResponse();//返回请求响应信息
                Stream respStream = webResponse.GetResponseStream();
                StreamReader reader = new StreamReader(respStream);
                htmlText = reader.ReadToEnd();
            }
            catch (Exception)
            {
                // Any read failure, including an HTTP error status, leaves htmlText empty, so the
                // source text is returned below.
                htmlText = "";
            }
            //返回翻译结果
            Application.DoEvents();
            if (htmlText.Length < 1)
            {
                return resultText;//false
            }

            // Uses the parser for the quoted id="pd" form, which drops characters at both ends of
            // the element text.
            resultText = GetTranslationFromResult(htmlText);
            
            if (resultText.Length < 1)
            {
                resultText = text;
            }

            return resultText;
        }

        /// <summary>
        /// 通过WebBrowse域名方式返回翻译结果
        /// </summary>
        /// <param name="user">翻译用户user系统自动判断</param>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于谷歌机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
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


            if (sLan == null | tLan == null | text == null)
            {
                return "";
            }
            if (sLan.Length < 1 | tLan.Length < 1 | text.Length < 1)
            {
                return text;
            }
            string resultText = text;
            // A null browser returns the source text, after the argument checks.
            if (webBrowser == null)
            {
                return resultText;
            }
            //----------------------
            string url = "http://fanyi.cn.yahoo.com/translate_txt?";
            string postStr = "lp={0}_{1}&trtext={2}";
            // Same lp/trtext layout as TranslateTextByWebRequest; it is appended to the page
            // address and also passed as Navigate's second argument.
            postStr = string.Format(postStr, sLan, tLan, HttpUtility.UrlEncode(text, Encoding.UTF8));
            try
            {
                // Cleared so that only the form's completion of this navigation ends the wait
                // early.
                webBrowser.NavFinished = false;
                webBrowser.Navigate(url + postStr,postStr);
            }
            catch
            {
                return resultText;//false
            }
            Application.DoEvents();
            // Waits in 50 ms sleeps with message pumping and exits when NavFinished turns true or
            // nowTime exceeds timeout. For example, with 5000 ms it gives up after 101 passes.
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
            // An empty document returns the source text; otherwise the unquoted id=pd form is
            // parsed.
            if (htmlText.Length < 1)
            {
                return resultText;//false
            }

            resultText = GetTranslationFromResult2(htmlText);

            if (resultText.Length < 1)
            {
                resultText = text;
            }
            return resultText;
        }

        /// <summary>
        /// 从返回源码中抽取翻译文本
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
            try
            {
                // startindex 2 moves the start two characters past the '>', and the length
                // subtracts two more. As a result, one character after the '>' and two before the
                // closing "</" are left out.
                int startindex = 2;
                int curindex = 0;
                int endindex = 2;
                //<DIV id="pd" dir=ltr>次</DIV>
                curindex = rText.IndexOf("id=\"pd\"");
                if (curindex < 0)//没有找到 直接返回原文本
                {
                    return translation;
                }
                // The '>' search starts one character into the 7-character marker and so finds the
                // bracket that closes the tag. Example: '>' at 20 and "</" at 30 give a substring
                // from 22 of length 6, covering 22 to 27 of the content at 21 to 29.
                curindex = rText.IndexOf(">", curindex + 1);
                endindex = rText.IndexOf("</", curindex + startindex);
                // The test only requires the '>' and "</" to be more than two apart. With two
                // characters of content the computed length is -1, and Substring throws and is
                // caught. With three it is 0. Either way the result is empty.
                if ((endindex - curindex > startindex) & (curindex >= 0) & (endindex > 0))
                {
                    translation = rText.Substring(curindex + startindex, (endindex - curindex - startindex) - 2);
                }
            }
            catch
            {
            }
            return translation;
        }


        /// <summary>
        /// 从返回源码中抽取翻译文本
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
            try
            {
                int startindex = 1; //len('>') = 1
                int curindex = 0;
                int endindex = 1;
                //<DIV id=pd dir=ltr>次</DIV>
                curindex = rText.IndexOf("id=pd");
                if (curindex < 0)//没有找到 直接返回原文本
                {
                    return translation;
                }
                // Searches the unquoted id=pd marker, and the '>' lookup starting one character in
                // finds the tag's closing bracket. The text up to the next "</" is returned; for
                // example <DIV id=pd dir=ltr>Hi</DIV> gives "Hi". A page that writes id="pd" does
                // not match this marker.
                curindex = rText.IndexOf(">", curindex + 1);
                endindex = rText.IndexOf("</", curindex + startindex);
                if ((endindex - curindex > startindex) & (curindex >= 0) & (endindex > 0))
                {
                    translation = rText.Substring(curindex + startindex, endindex - curindex - startindex);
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
            // Both values must equal fixed literals exactly; null or any mismatch fails, and every
            // request method then returns the source text without contacting the service.
            bool pass = false;
            //后台直接验证
            pass = (user == "abc") && (checkstring == "123456");
            //返回
            return pass;
        }

        /// <summary>
        /// 语言名称中文例表
        /// </summary>
        public static string[] LanNameCn = new string[]{
                                        "1|EN=英语",
                                        "2|ZH_CN=中文(简体)",
			            				"4|KR=朝鲜语",
			            				"5|AUTO=德语",
			            				"7|RU=俄语",
			            				"6|FR=法语",
			            				"3|JA=日语",
			            				"9|SP=西班牙语",
			            				"101|zt=中文(繁体)"};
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
                // null gives ""; an empty string is returned as given.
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
            // Matches the id before '|' against lanNum lower-cased and trimmed. The ids are
            // digits, so case makes no difference, and the returned code keeps the table's own
            // case. Example: "4" gives "KR" and "101" gives "zt", while an id not listed, such as
            // "8", comes back unchanged.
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
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于谷歌机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns></returns>
        public string TranslateTextByWebApi(string user, string text, string sLan, string tLan, int timeout, string checkstring)
        {
            //返回文本
            if (!CheckUser(user, checkstring))
            {
                // Same check order as the other request methods; a failed user check returns text
                // untouched.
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
            // Declared outside the try so the finally can close each resource that was opened, one
            // try per Close.
            HttpWebResponse resp = null;
            Stream stream = null;
            StreamReader sr = null;
            string url = "";
            try
            {
                //有道翻译网址
                url = string.Format(webApiUrl, sLan, tLan, HttpUtility.UrlEncode(text, Encoding.UTF8));

                // GET to webApiUrl with both codes placed into the type parameter around the
                // literal '2' and the text URL-encoded. Example: "EN", "ZH_CN", "hi there" gives
                // type=EN2ZH_CN and i=hi+there.
                WebRequest req = WebRequest.Create(url);
                req.Credentials = CredentialCache.DefaultCredentials;
                req.Timeout = timeout;
                resp = (HttpWebResponse)req.GetResponse();
                stream = resp.GetResponseStream();
                sr = new StreamReader(stream);
                string result = sr.ReadToEnd();
                try
                {
                    // tLan is passed on so the parser can decide on word spacing. A missing or
                    // differently shaped translateResult throws there, and the inner catch keeps
                    // the source text.
                    resultText = GetResultFromJson(result, tLan);
                }
                catch
                {
                }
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
            // An empty extraction falls back to the source text.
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
        /// <param name="tLan"></param>
        /// <returns></returns>
        public string GetResultFromJson(string text,string tLan)
        {
            string result = "";
            JObject jsonObj = null;
            try
            {
                //使用Newtonsoft.Json解析Json字符串
                jsonObj = JObject.Parse(text);
            }
            catch (Exception err)
            {
                err.Message.ToString();
                // Parse failures, including a top-level array, return "".
                return "";
            }

            if (jsonObj == null)
            {
                return "";
            }

            string restring = "";
            // Only the first inner array of translateResult is read, and any later ones are
            // ignored. A missing key or a non-array element makes the indexer or cast throw to the
            // caller.
            JArray subArray = (JArray)jsonObj["translateResult"][0];
            JObject wrapper;
            foreach (JToken item in subArray)
            {
                wrapper = (JObject)item;
                restring += wrapper["tgt"].ToString();
                // The comparison is exact and case-sensitive, so only the code ZH_CN skips the
                // space; "zh_cn" still gets spaces. Example: tgt values "Hello" and "world" with
                // tLan "EN" join to "Hello world ".
                if (tLan != "ZH_CN")
                {
                    restring += " ";//非中文结果要求分词
                }
            }

            //分析
            if (restring.Length >= 1)
            {
                // Trimming removes the space added after the last segment.
                result = restring.Trim();
            }
            //返回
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
