using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Runs the game as the Player does (its scene registration and commands) against the servers'
    /// stand-in, started once per set of options and stopped when the tests end.
    /// </summary>
    public static class Harness
    {
        private static readonly Dictionary<string, ServerProcess> Servers = new Dictionary<string, ServerProcess>();

        static Harness()
        {
            Player.Host.Register();
        }

        public static void StopServers()
        {
            foreach (ServerProcess server in Servers.Values)
            {
                server.Dispose();
            }
            Servers.Clear();
        }

        /// <summary>The servers' stand-in started with these options (e.g. "--sign-result", "-10").</summary>
        public static ServerProcess Server(params string[] options)
        {
            string key = string.Join(" ", options);
            ServerProcess server;
            if (!Servers.TryGetValue(key, out server))
            {
                server = new ServerProcess(options);
                Servers[key] = server;
            }
            return server;
        }

        /// <summary>Starts the game against <paramref name="server"/> (null: nothing listening) with a new
        /// data folder, holding <paramref name="saveJson"/> as the save file when given.</summary>
        public static string Start(ServerProcess server, string saveJson = null)
        {
            string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            if (saveJson != null)
            {
                File.WriteAllText(Path.Combine(data, "SaveData.json"), saveJson);
            }
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
            Environment.SetEnvironmentVariable("WWW_SERVER", server != null ? server.Url : "http://127.0.0.1:" + FreePort());
            AdsStandIn.Reset();
            UnityEngine.Purchasing.StoreStandIn.Reset();
            Player.Host.Start();
            return data;
        }

        /// <summary>Runs Player commands, one a line; returns what they printed.</summary>
        public static string Run(params string[] commands)
        {
            StringBuilder output = new StringBuilder();
            foreach (string command in commands)
            {
                output.Append(Player.Host.Execute(command));
            }
            return output.ToString();
        }

        /// <summary>Signs in (server answers within a few seconds) and enters the Game scene.</summary>
        public static string EnterGame()
        {
            return Run("wait 3", "tap TitleButton", "wait 1");
        }

        public static T Popup<T>() where T : Component
        {
            GameObject go = Player.Host.Find(typeof(T).Name);
            return go != null ? go.GetComponent<T>() : null;
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>Every test class is in this collection, so the servers stop when the tests end.</summary>
    [CollectionDefinition("Game")]
    public sealed class GameCollection : ICollectionFixture<GameCollection.Servers>
    {
        public sealed class Servers : IDisposable
        {
            public void Dispose()
            {
                Harness.StopServers();
            }
        }
    }

    /// <summary>The servers' stand-in as a child process on a free loopback port.</summary>
    public sealed class ServerProcess : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder log = new StringBuilder();

        public readonly string Url;

        public ServerProcess(string[] options)
        {
            int port = Harness.FreePort();
            Url = "http://127.0.0.1:" + port;
            ProcessStartInfo info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
            info.ArgumentList.Add("--port");
            info.ArgumentList.Add(port.ToString());
            foreach (string option in options)
            {
                info.ArgumentList.Add(option);
            }
            process = Process.Start(info);
            // A thread of its own, so the thread pool's load never delays what the stand-in printed.
            new System.Threading.Thread(() =>
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    lock (log)
                    {
                        log.AppendLine(line);
                    }
                }
            }) { IsBackground = true }.Start();
            Assert.True(WaitFor("listening"), "the servers' stand-in did not start");
        }

        /// <summary>What the stand-in printed of the requests it got so far (its output lags a little).</summary>
        public string Log
        {
            get
            {
                System.Threading.Thread.Sleep(200);
                lock (log)
                {
                    return log.ToString();
                }
            }
        }

        /// <summary>Waits up to five seconds for the stand-in to print <paramref name="text"/>.</summary>
        public bool WaitFor(string text)
        {
            for (int i = 0; i < 25; i++)
            {
                if (Log.Contains(text))
                {
                    return true;
                }
            }
            return false;
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill(true);
            }
        }
    }
}
