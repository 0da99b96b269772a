using System;
using System.Net;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

namespace Asteriod_Lander
{
    public partial class Feedback : UserControl
    {
        public Feedback()
        {
            InitializeComponent();
        }

        /**
         * Sends the text to the site and empties the box; nothing is sent while it is empty
         **/
        private void ButtonSendFeedback_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxFeedback.Text != "")
            {
                WebClient webClient = new WebClient();
                webClient.UploadStringAsync(new Uri(HtmlPage.Document.DocumentUri, "Feedback"), textBoxFeedback.Text);
                textBoxFeedback.Text = "";
            }
        }
    }
}
