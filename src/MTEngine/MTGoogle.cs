/*
 * Translates text through a Google endpoint in one of two ways, chosen by GetTransByWebBrowser.
 * One is a GET to the JSON web API, whose sentence pieces GetResultFromJson2 joins. The other
 * navigates the shared browser form and then scrapes the result element out of the page HTML, with
 * retries and direct page reads when a result looks like a miss. Every request method first passes
 * CheckUser and the argument checks. Most failures on the dispatching path come back as the
 * unchanged source text rather than an exception, while null arguments give an empty string.
 * GetLanNameByLanNum maps the numeric ids in LanNameCn to language codes using the Share split
 * helpers.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net;             // For WebRequest, HttpWebRequest, WebResponse, HttpWebResponse classes
using System.Web;                 // For HttpUtility.UrlEncode method
using System.Threading;
using System.IO;
using Newtonsoft.Json.Linq;

namespace MTEngine
{
    /// <summary>
    /// google machine translate api 该类对象可以实现google的机器翻译功能
    /// </summary>
    public class MTGoogle
    {
        /// <summary>
        ///  自动机器翻译用户
        /// </summary>
        public string user = "";     
        /// <summary>
        ///  机器翻译用户验证码字符串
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
        public string webApiUrl = "https://translate.google.cn/translate_a/single?client=gtx&dt=t&dj=1&ie=UTF-8&sl={0}&tl={1}&q={2}";

        /// <summary>
        /// HttpWebRequest方式翻译网址
        /// </summary>
        public string webRequestUrl = "http://translate.google.cn/#";

        /// <summary>
        ///  初始化该对象 
        /// 建议程序开始或加载时运行一次
        /// </summary>
        public void Init()
        {
            // Only sets the flag; no connection or browser setup happens here, and the translation
            // methods do not check it.
            inited = true;
        }

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断  适用于自动机器翻译用户 自动翻译对象（存储过程）
        /// </summary>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <returns>返回翻译后的目的文本</returns>
	    public string TranslateText(string text,string sLan,string tLan)
		{
			//初始化参数
			string resultText = TranslateText(user,text,sLan,tLan,timeout,checkstring);
			return resultText;
		}

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断  适用于自动机器翻译用户 自动翻译对象（存储过程）
        /// </summary>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <returns>返回翻译后的目的文本</returns>
		public string TranslateText(string text, string sLan, string tLan, int timeout)
		{
			string resultText = TranslateText(user,text,sLan,tLan,timeout,checkstring);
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
			// Starts as the source text, so the outer catch below returns it unchanged if anything
			// throws before a result is assigned.
			string resultText = text;
            try
            {
                //通过api返回翻译结果
                if (!GetTransByWebBrowser)
                {
                    // Default path: a single web API request with no retry.
                    resultText = TranslateTextByWebApi(user, text, sLan, tLan, timeout, checkstring);
                }
                else//通过浏览器域名返回翻译结果
                {
                    // Browser path: a result that is empty or identical to the input counts as a
                    // miss and triggers further attempts below.
                    resultText = TranslateTextByWebBrowser(user, text, sLan, tLan, timeout, checkstring);
                    // A miss covers several cases: a failed CheckUser, a null browser form, a
                    // navigation error, or a page where the result element could not be found.
                    // Each of these makes TranslateTextByWebBrowser return the source text.
                    if ((resultText.Length < 1) || (resultText == text))
                    {
                        // Pumps pending window messages before the second navigation.
                        Application.DoEvents();
                        resultText = TranslateTextByWebBrowser(user, text, sLan, tLan, timeout, checkstring);
                        if ((resultText.Length < 1) || (resultText == text))
                        {
                            // After two misses, the page currently in the form is parsed directly,
                            // which picks up a result element that appeared after the polling loop
                            // stopped waiting. If webBrowser is null this call throws, and the
                            // outer catch returns the source text.
                            string htmlText = webBrowser.GetHtmlDocText();
                            //通过页面对象得到针对该页面的翻译结果文本
                            Application.DoEvents();
                            // An empty page returns the current miss value directly, skipping the
                            // <br> conversion below.
                            if (htmlText.Length < 1)
                            {
                                return resultText;//false
                            }

                            resultText = GetTranslationFromResult2(htmlText);

                            if (resultText.Length < 1)
                            {
                                // A page without a usable result element yields the source text
                                // rather than an empty string.
                                resultText = text;
                            }
                        }
                    }

                    // The same check runs whether or not the first block found something. A hit
                    // skips it; a further miss repeats the navigate-then-read-page sequence once
                    // more. That makes at most three navigations and two direct page reads in
                    // total.
                    if ((resultText.Length < 1) || (resultText == text))
                    {
                        Application.DoEvents();
                        resultText = TranslateTextByWebBrowser(user, text, sLan, tLan, timeout, checkstring);
                        if ((resultText.Length < 1) || (resultText == text))
                        {
                            string htmlText = webBrowser.GetHtmlDocText();
                            //通过页面对象得到针对该页面的翻译结果文本
                            Application.DoEvents();
                            if (htmlText.Length < 1)
                            {
                                return resultText;//false
                            }

                            resultText = GetTranslationFromResult2(htmlText);

                            if (resultText.Length < 1)
                            {
                                resultText = text;
                            }
                        }
                    }
                }
                try
                {
                    // Only the exact forms <br> and <BR> become CRLF; other tags and entities stay
                    // as they are. Example: "a<br>b" becomes "a\r\nb".
                    resultText = resultText.Replace("<br>", "\r\n");
                    resultText = resultText.Replace("<BR>", "\r\n");
                }
                catch
                {

                }
            }
            catch
            {
            }
            return resultText;
		}

        /// <summary>
        /// 通过HttpWebRequest类返回翻译结果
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
			if(!CheckUser(user,checkstring))
			{
				// A failed user check returns the source text before any argument is examined, so
				// even a null text comes back as null here.
				return text;
			}

            // A timeout of 0 or less becomes 5000 ms. The parameter is a local copy, so the
            // caller's value does not change.
            if (timeout <= 0)
            {
                timeout = 5000;
            }


			// With | every operand is evaluated, which is harmless because all three are plain
			// null comparisons. Any null argument yields an empty string, not the source text.
			if(sLan == null | tLan == null | text == null)
			{
				return "";
			}
			// Reached only when all three are non-null, so the Length calls cannot throw. An empty
			// language code or empty text returns text as is.
			if(sLan.Length <1 | tLan.Length <1 | text.Length <1)
			{
				return text;
			}

            //返回文本
			string resultText = text;        

			//谷歌翻译网址	
			string url = webRequestUrl;
			// The codes and encoded text go in a form body posted to webRequestUrl; the URL itself
			// gets no query. Example: sl "en", tl "de", text "a b" gives
			// "hl=en&sl=en&tl=de&text=a+b".
			string content = "hl=en&sl={0}&tl={1}&text={2}";
			content = string.Format(content,sLan,tLan,HttpUtility.UrlEncode(text,Encoding.UTF8));
            HttpWebRequest httpwebrequest = null;
			// If creation fails, the exception is swallowed and httpwebrequest stays null, so the
			// ContentLength assignment below throws out of this method.
			try
			{
				httpwebrequest = (HttpWebRequest)WebRequest.Create(url);	//目的地址  
				httpwebrequest.Method = "POST";
				httpwebrequest.ContentType = "application/x-www-form-urlencoded";
				httpwebrequest.Timeout = timeout;
			}
			catch
			{				
			}
            // ContentLength has to be set from the byte count before the request stream is opened.
            // The content is ASCII after URL encoding (for example "é" becomes %c3%a9), so the
            // UTF-8 byte count equals the string length.
            byte[] bs = Encoding.UTF8.GetBytes(content);
            Stream stream = null;
            // Only a finally guards this block, so send failures propagate to the caller after the
            // stream is closed.
            try
            {
                httpwebrequest.ContentLength = bs.Length;
                stream = httpwebrequest.GetRequestStream();
                stream.Write(bs, 0, bs.Length);//创建请求的输出流 
            }
            finally
            {
                if(stream != null)
                {
                    stream.Close();		//关闭响应请求流
                }                
            }

			// Stays empty when the response cannot be read. An HTTP error status surfaces as a
			// WebException from GetResponse and is swallowed.
			string htmlText = "";
			//根据请求得到HttpWebResponse对象
			try
			{
                WebResponse webResponse = httpwebrequest.GetResponse();//返回请求响应信息
                Stream respStream = webResponse.GetResponseStream();
                StreamReader reader = new StreamReader(respStream);
                htmlText = reader.ReadToEnd();
            }
			catch
			{
				
			}
            //返回翻译结果
            Application.DoEvents();
            if (htmlText.Length < 1)
            {
                return resultText;//false
            }

            // GetTranslationFromResult looks for the id=result_box element. If the element is
            // absent, its empty result is replaced by the source text below.
            resultText = GetTranslationFromResult(htmlText);
            
            if (resultText.Length < 1)
            {
                resultText = text;
            }

            return resultText;
		}

        /// <summary>
        /// 通过微浏览器WebBrowse域名方式返回翻译结果
        /// </summary>
        /// <param name="user">翻译用户user系统自动判断</param>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于谷歌机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns></returns>
		public string TranslateTextByWebBrowser(string user, string text, string sLan, string tLan,int timeout ,string checkstring)
		{
			//返回文本
			if(!CheckUser(user,checkstring))
			{
				return text;
			}

            if (timeout <= 0)
            {
                timeout = 5000;
            }


			if(sLan == null | tLan == null | text == null)
			{
				return "";
			}
			if(sLan.Length <1 | tLan.Length <1 | text.Length <1)
			{
				return text;
			}
			string resultText = text;
            // Without the shared browser form there is nothing to navigate, so the source text
            // comes back. This check runs after the argument checks, so null arguments still give
            // an empty string.
            if (webBrowser == null)
            {
                return resultText;
            }
			//----------------------
			string url = "http://translate.google.com/translate_t?";
			string postStr = "sl={0}&tl={1}&text={2}";
			// Passed to Navigate as a second argument next to the fixed address. It uses the same
			// field layout as the body in TranslateTextByWebRequest, without the hl field; for
			// example sl "en", tl "ja", text "a&b" gives "sl=en&tl=ja&text=a%26b".
			postStr = string.Format(postStr,sLan,tLan,HttpUtility.UrlEncode(text,Encoding.UTF8));
            try
            {
                // Cleared before navigating, so a finished state left over from an earlier page
                // cannot end the wait below at once. The wait ends early only when the form sets
                // the flag back to true.
                webBrowser.NavFinished = false;
                webBrowser.Navigate(url, postStr);
            }
            catch
            {
                return resultText;//false
            }
			Application.DoEvents();
			// Polls in 50 ms steps and pumps window messages, so the browser form's messages are
			// processed while this method waits. The do-while runs at least once. nowTime counts
			// only sleep time, so with the default 5000 ms the loop gives up after 101 passes, at
			// 5050, and real elapsed time can be longer.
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
            //通过页面对象得到针对该页面的翻译结果文本
            Application.DoEvents();
			// A timed-out wait still reads whatever HTML the form holds; only an empty document
			// returns the source text here.
			if(htmlText.Length <1)
			{
				return resultText;//false
			}

			// Parsed with the variant that also strips a leading <span ...> wrapper from the
			// extracted text.
			resultText = GetTranslationFromResult2(htmlText);

			if(resultText.Length <1)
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
			if(rText == null)
			{
				return translation;
			}
			if(rText.Length < 1)
			{
				return translation;
			}
            //<span id=result_box class="ltr">Machine translation engine based on ...</span>

			try
			{
                // startindex is the one-character width of '>' and is used to step past it.
                int startindex = 1; //len('>') = 1
				int curindex = 0;
				int endindex = 1;
                // Finds the first "id=result_box" anywhere in the page, matched case-sensitively
                // and without quotes, so a quoted id attribute is not found and the result stays
                // empty.
                curindex = rText.IndexOf("id=result_box");
				if(curindex < 0)//没有找到 直接返回原文本
				{
					return translation;
				}
                // The marker is 13 characters, so curindex + 12 is its last character, and this
                // search finds the '>' that closes the tag. Example: in <span id=result_box
                // class="ltr">Hi</span>, the text between that '>' and the next "</" is "Hi".
                curindex = rText.IndexOf(">", curindex + 12);
				endindex =rText.IndexOf("</",curindex + startindex);
				// Needs at least one character of content and both searches to have succeeded. A
				// failed '>' search gives -1, the "</" search then starts at 0 without throwing,
				// and this test rejects it. Only text up to the first "</" is taken, so a child
				// tag's opening markup can remain at the front.
				if((endindex - curindex>startindex) & (curindex >= 0) & (endindex > 0))
				{
					translation = rText.Substring(curindex + startindex,endindex - curindex-startindex);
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
        
            //<span id=result_box class="ltr">Machine translation engine based on ...</span>

            try
            {
                int startindex = 1; //len('>') = 1
                int curindex = 0;
                int endindex = 1;
                //有的直接用jscript执行翻译 不能直接取到结果 从span标志开始可以正常提取
                curindex = rText.IndexOf("id=result_box");
                if (curindex < 0)//没有找到 直接返回原文本
                {
                    return translation;
                }
                curindex = rText.IndexOf(">", curindex + 12);
                endindex = rText.IndexOf("</", curindex + startindex);
                if ((endindex - curindex > startindex) & (curindex >= 0) & (endindex > 0))
                {
                    translation = rText.Substring(curindex + startindex, endindex - curindex - startindex);
                }
                // Handles element text that starts with a nested span: everything after that
                // span's first '>' is kept. For example, <span title="x">Hola becomes "Hola". The
                // test trims and lower-cases a copy, so leading spaces or <SPAN also match, and a
                // span cut before its '>' gives "".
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
            // Passes only when both arguments equal fixed literals, compared case-sensitively; a
            // null for either fails. Every request method checks this first and returns the source
            // text unchanged on failure, so no service is contacted without matching values.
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
                                        "2|zh-cn=中文(简体)",
                                        "21|sq=阿尔巴尼亚文",
                                        "10|ar=阿拉伯文",
                                        "23|et=爱沙尼亚语",
                                        "24|bg=保加利亚文",
                                        "12|pl=波兰语",
                                        "4|ko=朝鲜语",
                                        "19|da=丹麦语",
                                        "5|de=德语",
                                        "7|ru=俄语",
                                        "6|fr=法语",
                                        "-1|tl=菲律宾文",
                                        "6|fi=芬兰语",
                                        "11|nl=荷兰语",
                                        "-1|gl=加利西亚语",
                                        "-1|ca=加泰罗尼亚语",
                                        "28|cs=捷克语",
                                        "29|hr=克罗地亚文",
                                        "-1|lv=拉脱维亚语",
                                        "30|lt=立陶宛语",
                                        "25|ro=罗马尼亚语",
                                        "31|mt=马耳他文",
                                        "13|no=挪威语",
                                        "14|pt=葡萄牙语",
                                        "3|ja=日语",
                                        "15|sv=瑞典语",
                                        "36|sr=塞尔维亚文",
                                        "-1|sl=斯拉维尼亚文",
                                        "37|sk=斯洛伐克文",
                                        "-1|th=泰文",
                                        "40|tr=土耳其文",
                                        "42|uk=乌克兰文",
                                        "9|es=西班牙语",
                                        "-1|iw=希伯来语",
                                        "20|el=希腊语",
                                        "-1|hu=匈牙利语",
                                        "8|it=意大利语",
                                        "46|hi=印度文'",
                                        "-1|id=印尼文",
                                        "61|vi=越南文",
			 							"101|zh-tw=中文(繁体)"};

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
                // null gives an empty string, while an empty string is returned as given; any
                // other unmatched input is also returned unchanged.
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
            // Linear scan that compares the number before '|' with lanNum lower-cased and trimmed,
            // stops at the first match and returns the code between '|' and '='. Example: " 14 "
            // matches "14|pt=..." and returns "pt". Ids that occur more than once resolve to the
            // earliest entry, so "6" gives "fr" and "-1" gives "tl".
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
                // Same check order as the other request methods: user check, timeout default,
                // nulls (empty result), then empties (source text).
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
            // resp, stream and sr are declared outside the try so the finally can close whichever
            // of them were opened. Each Close has its own try, so one failure does not skip the
            // others.
            HttpWebResponse resp = null;
            Stream stream = null;
            StreamReader sr = null;
            string url = "";
            try
            {
                //谷歌翻译网址
                url = string.Format(webApiUrl, sLan, tLan, HttpUtility.UrlEncode(text, Encoding.UTF8));

                // Uses webApiUrl with the language codes inserted as given and the text
                // URL-encoded as UTF-8; for example text "a&b" puts q=a%26b in the query.
                // WebRequest.Create for http defaults to a GET.
                WebRequest req = WebRequest.Create(url);
                // Offers the current user's default credentials if the server or a proxy asks for
                // authentication.
                req.Credentials = CredentialCache.DefaultCredentials;
                // Applies to GetResponse and uses the already-defaulted value, so it is never 0 or
                // negative here.
                req.Timeout = timeout;
                resp = (HttpWebResponse)req.GetResponse();
                stream = resp.GetResponseStream();
                sr = new StreamReader(stream);
                // Read with the StreamReader default encoding, UTF-8.
                string result = sr.ReadToEnd();
                try
                {
                    // A response without a sentences array, or with an entry lacking trans, makes
                    // GetResultFromJson2 throw. The inner catch then keeps resultText as the
                    // source text.
                    resultText = GetResultFromJson2(result);
                }
                catch (Exception)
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
            // An extraction that found no text returns "", which is replaced by the source text,
            // so a completed request never hands back an empty string.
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
            string indexstr = "\"trans\":\"";
            string endstr = "\",";
            // Takes the first "trans":" marker and the first ", sequence anywhere in the text,
            // which need not be the one closing that value. The slice is returned only when the
            // marker comes first. Example: {"sentences":[{"trans":"Hola","orig":"Hi"}]} gives
            // "Hola". A null argument throws at IndexOf, outside the try.
            int fromindex = text.IndexOf(indexstr);
            int toindex = text.IndexOf(endstr);
            int len = indexstr.Length;

            if ((fromindex < toindex) & (fromindex >= 0))
            {
                try
                {
                    // The length goes negative when the marker's closing quote is itself followed
                    // by a comma, as in "trans":",". That throw is caught and the result stays
                    // empty. Escaped quotes inside a value are kept as written.
                    result = text.Substring(fromindex + len, toindex - fromindex - len);
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// 从json字符串得到目的文本
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string GetResultFromJson2(string text)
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
                // Parse errors, including a response whose top level is an array rather than an
                // object, return an empty string.
                err.Message.ToString();
                return "";
            }

            if (jsonObj == null)
            {
                return "";
            }

            string restring = "";
            // Each element of sentences is cast to JObject and its trans value appended in order
            // with no separator. A missing sentences or trans makes the loop or ToString throw,
            // and that exception reaches the caller. Example: [{"trans":"Hello.
            // "},{"trans":"World"}] gives "Hello. World".
            JArray subArray = (JArray)jsonObj["sentences"];
            JObject wrapper;
            foreach (JToken item in subArray)
            {
                wrapper = (JObject)item;
                restring += wrapper["trans"].ToString();
            }

            //分析
            if (restring.Length >= 1)
            {
                // Only the ends of the joined string are trimmed; whitespace between pieces is
                // kept.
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
