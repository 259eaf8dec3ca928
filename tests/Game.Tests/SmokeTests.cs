using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class SmokeTests
    {
        [Fact]
        public void TitleSceneSignsInThroughPlayer()
        {
            ServerProcess server = Harness.Server();
            Harness.Start(server);
            string screen = Harness.Run("wait 3", "show");
            Assert.Contains("[TitleButton]", screen);
            Assert.True(server.WaitFor("/v1/sign/"));
        }
    }
}
