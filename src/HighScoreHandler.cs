using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Browser;

namespace Asteriod_Lander
{
    /// <summary>
    /// Keeps the ten best scores as the site that served the page last sent them, best first, and
    /// sends new ones to it. Replies come back on the UI thread.
    /// </summary>
    public static class HighScoreHandler
    {
        public static List<KeyValuePair<string, int>> highScores = new List<KeyValuePair<string, int>>();
        public static bool isHighScoreDownloaded = false;
        public static bool isHighScoreUploaded = false;

        /** 
         * Downloads the list again; isHighScoreDownloaded turns true when it has arrived
         **/
        public static void UpdateHighScoreList()
        {
            isHighScoreDownloaded = false;
            WebClient webClient = new WebClient();
            webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(webClient_DownloadStringCompleted);
            webClient.DownloadStringAsync(new Uri(HtmlPage.Document.DocumentUri, "HighScores"));
        }

        /** 
         * Each line holds a name and a score, split by a tab; a failed request keeps the last list
         **/
        private static void webClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>();
                foreach (string line in e.Result.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int tab = line.LastIndexOf('\t');
                    list.Add(new KeyValuePair<string, int>(line.Substring(0, tab), Convert.ToInt32(line.Substring(tab + 1))));
                }
                highScores = list;
                isHighScoreDownloaded = true;
            }
        }

        /** 
         * Tells whether a score would enter the list; a score of nothing never does
         **/
        public static bool isHighScore(int score)
        {
            return score > 0 && (highScores.Count < 10 || score > highScores[highScores.Count - 1].Value);
        }

        /** 
         * Sends the name and score, then downloads the list with them
         **/
        public static void UploadNewHighScore(string name, int score)
        {
            isHighScoreUploaded = false;
            WebClient webClient = new WebClient();
            webClient.UploadStringCompleted += new UploadStringCompletedEventHandler(webClient_UploadStringCompleted);
            webClient.UploadStringAsync(new Uri(HtmlPage.Document.DocumentUri, "HighScores"), name + "\t" + score.ToString());
        }

        private static void webClient_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                isHighScoreUploaded = true;
                UpdateHighScoreList();
            }
        }
    }
}
