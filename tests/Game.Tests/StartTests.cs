/*
 * Saves a host:port pair as the last server on a reset engine, then checks that SetDefaultConfig
 * splits it into the host and port that GetServerInfo returns.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void DefaultConfigTakesTheSavedServer()
        {
            EngineHost.Reset();
            CommonPreference.GetInstance().SaveLastConnectedServer("127.0.0.1:7001");
            ServerManager.GetInstance().SetDefaultConfig();
            ServerInfo info = ServerManager.GetInstance().GetServerInfo();
            Assert.Equal("127.0.0.1", info.mHost);
            Assert.Equal(7001, info.mPort);
        }
    }
}
