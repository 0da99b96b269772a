using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Asteriod_Lander
{
    public partial class NewHighScore : UserControl
    {
        public NewHighScore()
        {
            InitializeComponent();
            // Registered with handledEventsToo set to true because the TextBox marks mouse-down as
            // handled, and a plain handler would then never run.
            textBoxHighScorePlayerName.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(textBoxHighScorePlayerName_MouseLeftButtonDown), true);
        }

        public void setFocus()
        {
        }

        /**
         * Saves the highscore and name if the savebutton was pressed and return to highscorewindow/mainwindow
         **/
        private void ButtonSaveHighScore_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is uploaded while the box is empty or still holds the placeholder; the
            // control stays visible until a real name is given.
            if (textBoxHighScorePlayerName.Text != "Enter your name" && textBoxHighScorePlayerName.Text != "")
            {
                HighScoreHandler.UploadNewHighScore(textBoxHighScorePlayerName.Text, Game.playerScore);
                this.Visibility = Visibility.Collapsed;
            }
        }

        /** 
         * Wipes the text if you click on it and the text says "Enter your name"
         **/
        private void textBoxHighScorePlayerName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears only the placeholder text, so a name the player already typed is kept.
            if (textBoxHighScorePlayerName.Text == "Enter your name")
            {
                textBoxHighScorePlayerName.Text = "";
            }
        }
    }
}
