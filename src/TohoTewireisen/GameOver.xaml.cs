/*
 * Game-over screen. The caller sets Score, IsAllClear and IsNewHighScore before it is shown, and
 * the Loaded handler uses the two flags to hide the game-over picture and to show the high-score
 * control. A click anywhere on the control, or on the title button, replaces it with a new title
 * screen through the hosting PageSwitcher.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Windows.Resources;
using TohoTewireisen.Model.Characters;
using TohoTewireisen.Sprite.Characters;
using TohoTewireisen.Model.Effect;
using TohoTewireisen.Sprite.Effects;
using TohoTewireisen.Model;
using GameHelper;
using GameHelper.Collisions;

namespace TohoTewireisen
{
    public partial class GameOver : UserControl
    {
        int score;

        public bool IsAllClear;

        public bool IsNewHighScore;

        /// <summary>
        /// Setter only: it stores the value for Loaded and shows it at once with invariant
        /// grouping, so 72000 appears as 72,000.
        /// </summary>
        public int Score
        {
            set
            {
                score = value;
                ScoreText.Text = score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public GameOver(FrameworkElement parent)
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Parent must be the PageSwitcher hosting this screen; otherwise switcher is null and
            // Navigate throws.
            PageSwitcher switcher = Parent as PageSwitcher;
            Title title = new Title();
            switcher.Navigate(title);
        }

        private void BtnToTitle_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher switcher = Parent as PageSwitcher;
            Title title = new Title();
            switcher.Navigate(title);
        }

        /// <summary>
        /// The flags are read only here, so they must be set before the control loads; setting them
        /// later changes nothing on screen.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsAllClear)
            {
                GameOver01Image.Visibility = Visibility.Collapsed;
            }
            
            if (IsNewHighScore)
            {
                HighScoreControl.Visibility = Visibility.Visible;
                // Here the score goes in as plain digits, without the grouping used in ScoreText.
                HighScoreControl.Score = score.ToString();
            }
        }
    }
}
