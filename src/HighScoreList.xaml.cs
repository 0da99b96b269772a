/*
 * Shows, in a text block, the scores HighScoreHandler last downloaded, numbered from one, one line
 * each, as name then score.
 */
using System.Windows.Controls;

namespace Asteriod_Lander
{
    public partial class HighScoreList : UserControl
    {
        public HighScoreList()
        {
            InitializeComponent();
        }

        /**
         * Shows the list that was downloaded last, best first
         **/
        public void UpdateHighScoreList()
        {
            string text = "";
            for (int i = 0; i < HighScoreHandler.highScores.Count; i++)
            {
                text += (i + 1).ToString() + ". " + HighScoreHandler.highScores[i].Key + " " + HighScoreHandler.highScores[i].Value.ToString() + "\n";
            }
            // TrimEnd drops the final newline, and an empty list leaves the text empty.
            TextHighScores.Text = text.TrimEnd('\n');
        }
    }
}
