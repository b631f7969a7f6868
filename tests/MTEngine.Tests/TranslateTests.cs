/*
 * Drives MTEngine.TranslateText and the per-engine request and parsing methods against the server
 * started by TranslateServerFixture, checking translated output, fallback to the default engine,
 * and the cases where the input text comes back unchanged.
 */
using System.Threading;
using Xunit;

namespace MTEngine.Tests
{
    /// <summary>
    /// 通过翻译服务器替身的翻译测试
    /// </summary>
    public class TranslateTests : IClassFixture<TranslateServerFixture>
    {
        private const string English = "Hello world. This is a test.";
        private global::MTEngine.MTEngine engine;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh engine while all
        /// of them share the one server.
        /// </summary>
        public TranslateTests(TranslateServerFixture fixture)
        {
            engine = TranslateServerFixture.NewEngine(fixture.address);
        }

        [Fact]
        public void GoogleTranslatesThroughWebApi()
        {
            Assert.Equal("你好世界. 这是一个测试.", engine.TranslateText(English, "en", "zh-cn", "google"));
        }

        [Fact]
        public void MicrosoftTranslatesThroughWebApi()
        {
            Assert.Equal("你好世界. 这是一个测试.", engine.TranslateText(English, "en", "zh-chs", "microsoft"));
        }

        [Fact]
        public void MicrosoftWebRequestReturnsRequestAddress()
        {
            //Mono的HttpWebRequest分块写入会等待投递到本线程WinForms同步上下文的续延 没有消息循环时挂起
            SynchronizationContext.SetSynchronizationContext(null);
            // Expected value is webRequestUrl plus a form-encoded query, with spaces written as
            // "+".
            Assert.Equal(engine.mtMicrosoft.webRequestUrl + "from=en&to=zh-chs&text=Hello+world.+This+is+a+test.", engine.mtMicrosoft.TranslateTextByWebRequest(engine.user, English, "en", "zh-chs", 0, engine.checkstring));
        }

        [Theory]
        [InlineData(English, "EN", "ZH_CN", "你好世界.这是一个测试.")]
        [InlineData("你好世界。这是一个测试。", "ZH_CN", "EN", "hello world。 this is a test。")]
        public void YahooTranslatesThroughYoudaoWebApi(string text, string sLan, string tLan, string expected)
        {
            Assert.Equal(expected, engine.TranslateText(text, sLan, tLan, "yahoo"));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("bing")]
        public void MissingOrUnknownEngineFallsBackToDefault(string name)
        {
            // Null, empty and the unknown "bing" all fall back to defaultEengine, which is why the
            // expected text has Yahoo's spacing rather than Google's.
            engine.defaultEengine = "yahoo";
            Assert.Equal("你好世界.这是一个测试.", engine.TranslateText(English, "EN", "ZH_CN", name));
        }

        [Fact]
        public void GoogleAndYahooTranslateThroughWebRequest()
        {
            Assert.Equal("你好世界. 这是一个测试.", engine.mtGoogle.TranslateTextByWebRequest(engine.user, English, "en", "zh-cn", 0, engine.checkstring));
            Assert.Equal("你好世界. 这是一个测试.", engine.mtYahoo.TranslateTextByWebRequest(engine.user, English, "EN", "ZH_CN", 0, engine.checkstring));
            // The ampersand must come back inside the translation, not split the text as a query
            // separator.
            Assert.Equal("你好世界 & 好早上.", engine.mtYahoo.TranslateTextByWebRequest(engine.user, "Hello world & good morning.", "EN", "ZH_CN", 0, engine.checkstring));
        }

        [Theory]
        [InlineData("google", "abc", "654321")]
        [InlineData("yahoo", "abd", "123456")]
        [InlineData("microsoft", "abc", "")]
        public void WrongUserOrCheckstringGivesTextBack(string name, string user, string checkstring)
        {
            // This overload takes user, count 0 and checkstring explicitly; any mismatch gives the
            // input back untranslated.
            Assert.Equal(English, engine.TranslateText(user, English, "en", "zh-cn", name, 0, checkstring));
        }

        [Theory]
        [InlineData("google")]
        [InlineData("yahoo")]
        [InlineData("microsoft")]
        public void EmptyTextComesBackAndNullLanguageGivesEmpty(string name)
        {
            Assert.Equal("", engine.TranslateText("", "en", "zh-cn", name));
            // A null source language gives "" rather than the input text.
            Assert.Equal("", engine.TranslateText(English, null, "zh-cn", name));
        }

        [Theory]
        [InlineData("google")]
        [InlineData("yahoo")]
        [InlineData("microsoft")]
        public void UnreachableServerGivesTextBack(string name)
        {
            // FreePort releases the port it found, so nothing listens there and each engine
            // returns the input text.
            global::MTEngine.MTEngine closed = TranslateServerFixture.NewEngine("http://127.0.0.1:" + TranslateServerFixture.FreePort());
            Assert.Equal(English, closed.TranslateText(English, "en", "zh-cn", name));
        }

        [Fact]
        public void BrowserParsersReadDomHtml()
        {
            // Each parser is fed browser DOM HTML with unquoted attributes and reads its own
            // engine's result element; the single-character Yahoo case checks a minimal result.
            Assert.Equal("你好世界.", engine.mtGoogle.GetTranslationFromResult2("<DIV><SPAN id=result_box class=long_text><SPAN title=\"Hello world.\">你好世界.</SPAN></SPAN></DIV>"));
            Assert.Equal("你好世界.", engine.mtYahoo.GetTranslationFromResult2("<DIV id=pd dir=ltr>你好世界.</DIV>"));
            Assert.Equal("次", engine.mtYahoo.GetTranslationFromResult2("<DIV id=pd dir=ltr>次</DIV>"));
            Assert.Equal("你好世界.", engine.mtMicrosoft.GetTranslationFromResult2("<DIV id=OutputText dir=ltr><SPAN>你好世界.</SPAN></DIV>"));
        }
    }
}
