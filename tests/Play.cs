using System;
using System.Net;
using System.Net.Sockets;
using StandIn;
using Xunit;

// The game keeps its state in static fields, as the plug-in did, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Asteriod_Lander.Tests
{
    /// <summary>
    /// The site's stand-in on a free loopback port and the game in the browser's stand-in, driven
    /// by the same typed commands a player uses.
    /// </summary>
    public sealed class Play : IDisposable
    {
        public readonly Site Site;
        public readonly Browser Browser;

        public Play()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Site = new Site(port);
            Browser = new Browser(new Uri(Site.Address, "Asteriod_Lander.html"));
        }

        /// <summary>
        /// Runs the commands and returns the screen after them.
        /// </summary>
        public string Run(params string[] commands)
        {
            foreach (string command in commands)
                Browser.Run(command);
            return Browser.Run("show");
        }

        /// <summary>
        /// Runs frames until the screen shows the text, and returns that screen.
        /// </summary>
        public string Until(string text, bool shown = true)
        {
            for (int frame = 0; frame < 3000; frame++)
            {
                string screen = Run("frames 1");
                if (screen.Contains(text) == shown)
                    return screen;
            }
            throw new Xunit.Sdk.XunitException((shown ? "never shown: " : "never gone: ") + text);
        }

        /// <summary>
        /// From the title screen or a finished mission to the first frame of mission n.
        /// </summary>
        public void StartMission(int n)
        {
            Until("Prepare for mission " + n);
            Until("Prepare for mission", false);
        }

        public void Dispose()
        {
            Site.Dispose();
        }
    }
}
