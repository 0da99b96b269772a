// Stand-in for the game's web site: a plain HTTP listener on 127.0.0.1 that keeps the high scores
// it is sent and answers the ten best, and keeps and prints the feedback and the features reported.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace StandIn
{
    public class Site : IDisposable
    {
        private HttpListener listener = new HttpListener();

        public List<KeyValuePair<string, int>> HighScores { get; } = new List<KeyValuePair<string, int>>();
        public List<string> Feedback { get; } = new List<string>();
        public List<string> Features { get; } = new List<string>();
        public Uri Address { get; }

        public Site(int port)
        {
            Address = new Uri("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add(Address.ToString());
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes(Answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body));
                context.Response.OutputStream.Write(answer);
                context.Response.Close();
            }
        }

        /// <summary>
        /// High scores come as a name and a score split by a tab, and go out as a line each.
        /// </summary>
        private string Answer(string method, string path, string body)
        {
            lock (this)
            {
                switch (method + " " + path)
                {
                    case "POST /HighScores":
                        int tab = body.LastIndexOf('\t');
                        HighScores.Add(new KeyValuePair<string, int>(body.Substring(0, tab), int.Parse(body.Substring(tab + 1))));
                        return "";
                    case "GET /HighScores":
                        return string.Concat(HighScores.OrderByDescending(h => h.Value).Take(10).Select(h => h.Key + "\t" + h.Value + "\n"));
                    case "POST /Feedback":
                        Feedback.Add(body);
                        Console.WriteLine("site: feedback: " + body);
                        return "";
                    case "POST /Track":
                        Features.Add(body);
                        Console.WriteLine("site: feature: " + body.Replace("\t", " from "));
                        return "";
                }
                return "";
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
