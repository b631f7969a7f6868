/*
 * Checks that MTEngine.Init builds the Google, Yahoo and Microsoft engines around one browser,
 * that Destroy clears the inited flag, and that language numbers map to each engine's own codes;
 * the assembly attribute runs every test class here one after another.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MTEngine.Tests
{
    public class MTEngineTests
    {
        [Fact]
        public void InitCreatesEnginesSharingOneBrowserAndDestroyReleases()
        {
            global::MTEngine.MTEngine engine = new global::MTEngine.MTEngine();
            engine.Init();
            Assert.True(engine.inited);
            Assert.NotNull(engine.mtGoogle);
            Assert.NotNull(engine.mtYahoo);
            Assert.NotNull(engine.mtMicrosoft);
            Assert.NotNull(engine.webBrowser);
            // Assert.Same compares references, so each engine must hold the exact browser object
            // the facade created.
            Assert.Same(engine.webBrowser, engine.mtGoogle.webBrowser);
            Assert.Same(engine.webBrowser, engine.mtYahoo.webBrowser);
            Assert.Same(engine.webBrowser, engine.mtMicrosoft.webBrowser);
            engine.Destroy();
            Assert.False(engine.inited);
        }

        [Theory]
        [InlineData("1", "google", "en")]
        [InlineData("101", "google", "zh-tw")]
        [InlineData("13", "google", "no")]
        [InlineData("1", "yahoo", "EN")]
        [InlineData("101", "yahoo", "zt")]
        [InlineData("1", "microsoft", "en")]
        [InlineData("101", "microsoft", "zh-cht")]
        [InlineData("1", "", "EN")]
        [InlineData("999", "google", "999")]
        [InlineData(null, "google", "")]
        public void GetLanNameByLanNumGivesEngineCode(string lanNum, string name, string expected)
        {
            global::MTEngine.MTEngine engine = new global::MTEngine.MTEngine();
            engine.Init();
            // Set after Init so the empty-name case resolves through Yahoo: number 1 with name ""
            // gives "EN", the Yahoo form, while unknown 999 comes back unchanged and a null number
            // gives "".
            engine.defaultEengine = "yahoo";
            Assert.Equal(expected, engine.GetLanNameByLanNum(lanNum, name));
        }
    }
}
