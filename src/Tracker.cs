using System;
using System.Net;
using System.Windows.Browser;

namespace Asteriod_Lander
{
    /// <summary>
    /// Reports to the site which parts of the game are used, and from which host.
    /// </summary>
    public static class Tracker
    {
        public static void TrackFeature(string feature, string hostName)
        {
            WebClient webClient = new WebClient();
            webClient.UploadStringAsync(new Uri(HtmlPage.Document.DocumentUri, "Track"), feature + "\t" + hostName);
        }
    }
}
