using Xunit;

namespace Game.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void TitleSceneSignsInThroughPlayer()
        {
            ServerProcess server = Harness.Server();
            Harness.Start(server);
            string screen = Harness.Run("wait 3", "show");
            Assert.Contains("[TitleButton]", screen);
            Assert.Contains("sign", server.Log);
        }
    }
}
