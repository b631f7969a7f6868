/*
 * Routes translation requests to one of three engine objects, chosen by a case-insensitive name,
 * with a configurable default for blank or unrecognised names. Init must run first. It builds the
 * three engines, tries to create one shared browser form and hands that same instance (possibly
 * null) to every engine, then initialises each engine in its own try block. The short
 * TranslateText overloads fill in user, timeout and checkstring from this object's fields, and
 * each of them ends in the seven-argument overload that does the dispatch. Destroy releases the
 * engines and the browser in the same guarded style and clears inited.
 */
using System;

namespace MTEngine
{
    /// <summary>
    /// MTEngine 机器翻译引擎  该对象可以实现google 及 yahoo brower机器翻译功能
    /// </summary>
    public class MTEngine
    {
        //翻译引擎对象
        //yahoo
        public MTYahoo mtYahoo;
        //microsoft
        public MTMicrosoft mtMicrosoft;
        //google
        public MTGoogle mtGoogle;

        /// <summary>
        /// 自动机器翻译用户
        /// </summary>
        public string user = "";
        /// <summary>
        /// 机器翻译用户验证码字符串
        /// </summary>
        public string checkstring = "";
        /// <summary>
        /// 发送翻译超时时间（单位：毫秒）如输入0则将设为默认值
        /// </summary>
        public int timeout = 5000;
        /// <summary>
        /// Engine name used when the caller passes null, blank or an unrecognised name. It is
        /// lower-cased and trimmed at dispatch, so it must reduce to "google", "yahoo" or
        /// "microsoft"; otherwise the fallback branch in TranslateText calls itself without end.
        /// </summary>
        public string defaultEengine = "google";
        /// <summary>
        /// 构造方法
        /// </summary>
        public MTEngine()
        {

        }

        /// <summary>
        /// Set to true at the end of Init and back to false by Destroy. Nothing in this class reads
        /// it before dispatching, so callers have to check it themselves.
        /// </summary>
        public bool inited;

        /// <summary>
        /// web浏览组件对象
        /// </summary>
        public frmWebBrowser webBrowser;//web浏览组件对象

        /// <summary>
        /// 初始化该对象 
        /// 建议程序开始或加载时运行一次
        /// </summary>
        public void Init()
        {
            //构造机器翻译引擎对象
            mtGoogle = new MTGoogle();
            mtYahoo = new MTYahoo();
            mtMicrosoft = new MTMicrosoft();

            // A failure here is swallowed and webBrowser stays null. The engines test for null
            // before browser navigation, so browser-based translation then returns the source
            // text.
            try
            {
                webBrowser = new frmWebBrowser();
            }
            catch
            {

            }
            // The same form object goes to all three engines. Browser-mode translations from
            // different engines therefore navigate one page and share its NavFinished flag.
            mtGoogle.webBrowser = webBrowser;
            mtYahoo.webBrowser = webBrowser;
            mtMicrosoft.webBrowser = webBrowser;

            // Each engine is initialised in its own try block, so an exception from one does not
            // stop the others. inited is set afterwards regardless of any failure.
            try
            {
                //初始化机器翻译引擎对象
                mtGoogle.Init();
            }
            catch
            {
            }
            try
            {
                mtYahoo.Init();
            }
            catch
            {
            }
            try
            {
                mtMicrosoft.Init();
            }
            catch
            {
            }
            inited = true;
        }
        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断 ，适用于自动机器翻译用户 自动翻译对象（存储过程） 默认的说用webapi方式轻理
        /// </summary>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <returns>返回翻译后的目的文本</returns>
        public string TranslateText(string text, string sLan, string tLan)
        {
            // Uses defaultEengine plus this object's user, timeout and checkstring fields. A
            // timeout of 0 or less is replaced by 5000 ms inside the engine.
            string resultText = TranslateText(user, text, sLan, tLan, defaultEengine, timeout, checkstring);
            return resultText;
        }

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断  适用于自动机器翻译用户 自动翻译对象（存储过程）
        /// </summary>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="engine">使用的翻译引擎名称（小写），google,yahoo,microsoft</param>
        /// <returns>返回翻译后的目的文本</returns>
        public string TranslateText(string text, string sLan, string tLan, string engine)
        {
            // engine may be null, blank or mixed case; the full overload normalises it.
            string resultText = TranslateText(user, text, sLan, tLan, engine, timeout, checkstring);
            return resultText;
        }

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断  适用于自动机器翻译用户 自动翻译对象（存储过程）
        /// </summary>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="engine">使用的翻译引擎名称（小写），google,yahoo,microsoft</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <returns>返回翻译后的目的文本</returns>
        public string TranslateText(string text, string sLan, string tLan, string engine, int timeout)
        {
            // Only user and checkstring come from fields here; the caller's timeout is passed
            // through unchanged.
            string resultText = TranslateText(user, text, sLan, tLan, engine, timeout, checkstring);
            return resultText;
        }

        /// <summary>
        /// 机器翻译请求函数  将源文本翻译为目标文本  翻译用户user系统自动判断
        /// </summary>
        /// <param name="user">翻译用户user系统自动判断</param>
        /// <param name="text">源文本</param>
        /// <param name="sLan">源语言</param>
        /// <param name="tLan">目的语言</param>
        /// <param name="engine">使用的翻译引擎名称（小写），google,yahoo,microsoft</param>
        /// <param name="timeout">超时时间（单位：毫秒）	如输入0则将设为默认值</param>
        /// <param name="checkstring">机器翻译验证码字符串	此值由适用于谷歌机器翻译用户的翻译软件序列号根据																		安全验证算法计算后取得</param>
        /// <returns>返回翻译后的目的文本</returns>
        public string TranslateText(string user, string text, string sLan, string tLan, string engine, int timeout, string checkstring)
        {
            // Starts as the source text, but every branch below overwrites it with what the engine
            // returns.
            string resultText = text;
            //选择翻译引擎
            if (engine == null)
            {
                engine = defaultEengine;
            }
            // Null is replaced before ToLower, so that call cannot throw, and a name made only of
            // spaces trims to empty and is caught by the next check. Example: "  Yahoo " becomes
            // "yahoo" and goes to mtYahoo.
            engine = engine.ToLower().Trim();
            if (engine == "")
            {
                engine = defaultEengine;
            }
            // Requires Init to have run. The engine fields are null until then, and calling
            // through them throws.
            if (engine == "google")
            {
                resultText = mtGoogle.TranslateText(user, text, sLan, tLan, timeout, checkstring);
            }
            else if (engine == "yahoo")
            {
                resultText = mtYahoo.TranslateText(user, text, sLan, tLan, timeout, checkstring);
            }
            else if (engine == "microsoft")
            {
                resultText = mtMicrosoft.TranslateText(user, text, sLan, tLan, timeout, checkstring);
            }
            else//其他引擎名称使用默认引擎
            {
                // Unknown names such as "bing" re-enter this method with defaultEengine, which is
                // normalised on the second pass. The recursion ends only because the default
                // matches one of the three names above.
                resultText = TranslateText(user, text, sLan, tLan, defaultEengine, timeout, checkstring);
            }
            return resultText;
        }

        /// <summary>
        /// 返回目的语言的名称 目前支持英文和中文，可从选择后端口 或直接修改默认语言 根据program.GetLanNameByLanNum(value)或mtengine.GetLanNameByLanNum(value)
        /// </summary>
        /// <param name="lanNum"></param>
        /// <param name="engine"></param>
        /// <returns></returns>
        public string GetLanNameByLanNum(string lanNum, string engine)//返回语言名称
        {
            // Null inputs become empty strings instead of falling back, and the engines return an
            // empty lanNum as given.
            if (lanNum == null)
            {
                lanNum = "";
            }

            if (engine == null)
            {
                engine = "";
            }
            engine = engine.ToLower().Trim();

            //返回的结果
            string lanName = lanNum;
            // A blank engine name uses the default. An unrecognised name skips every branch and
            // returns lanNum unchanged, unlike TranslateText, which falls back to the default
            // engine. Example: ("5", "google") returns "de", while ("5", "bing") returns "5".
            if (engine.Length < 1)
            {
                engine = defaultEengine;
            }
            //判断用哪个引擎
            if (engine == "google")
            {
                lanName = mtGoogle.GetLanNameByLanNum(lanNum);
            }
            else if (engine == "yahoo")
            {
                lanName = mtYahoo.GetLanNameByLanNum(lanNum);
            }
            else if (engine == "microsoft")
            {
                lanName = mtMicrosoft.GetLanNameByLanNum(lanNum);
            }
            return lanName;
        }
        /// <summary>
        /// 浏览网页
        /// </summary>
        public void TestNet()
        {
            // Delegates to the overload with a fixed test address, so any failure is swallowed
            // there.
            TestNet("http://www.translate-site.example");
        }
        /// <summary>
        /// 浏览指定网页
        /// </summary>
        /// <param name="url"></param>
        public void TestNet(string url)
        {
            try
            {
                // Without the browser form this does nothing. Navigation errors are swallowed, so
                // the method gives no signal about whether the page could be reached.
                if (webBrowser != null)
                {
                    webBrowser.Navigate(url);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 释放机器翻译对象  资源   mtengin对象
        /// </summary>
        public void Destroy()
        {
            // Each engine and the browser are released in separate try blocks, so one failure does
            // not skip the rest. The shared browser is closed last, after every engine that refers
            // to it.
            try
            {	
                mtYahoo.Destroy();
            }
            catch
            {
            }
            try
            {
                mtMicrosoft.Destroy();
            }
            catch
            {
            }
            try
            {
                mtGoogle.Destroy();
            }
            catch
            {
            }
            try
            {
                // If Init never created the form, webBrowser is null and the resulting exception
                // is caught. The engines keep their references to the closed form.
                webBrowser.Close();
            }
            catch
            {
            }
            // Cleared even if some releases failed; calling Init again creates fresh engines and a
            // new browser form.
            inited = false;
        }

    }
}
