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
            Assert.Same(engine.webBrowser, engine.mtGoogle.webBrowser);
            Assert.Same(engine.webBrowser, engine.mtYahoo.webBrowser);
            Assert.Same(engine.webBrowser, engine.mtMicrosoft.webBrowser);
            engine.Destroy();
            Assert.False(engine.inited);
        }
    }
}
