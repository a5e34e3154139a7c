/*
 * Title screen that shows the stored best score. Its start button replaces it with a new
 * GameScreen through the hosting PageSwitcher.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Windows.Resources;
using TohoTewireisen.Model.Characters;
using TohoTewireisen.Sprite.Characters;
using TohoTewireisen.Model.Effect;
using TohoTewireisen.Sprite.Effects;
using TohoTewireisen.Model;


namespace TohoTewireisen
{
    /// <summary>
    /// タイトル画面
    /// </summary>
    public partial class Title : UserControl
    {
        public Title()
        {
            InitializeComponent();

            // The best score is shown as stored text, without reformatting.
            TextBlockHighScore.Text = HighScore._highestScore;
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            // ゲーム画面へ遷移する。
            BeToGame();
        }
        // ゲーム画面へ遷移する。
        private void BeToGame()
        {
            // Parent must be a PageSwitcher. GameScreen's constructor starts its frame loop before
            // Navigate shows it.
            PageSwitcher switcher = Parent as PageSwitcher;
            GameScreen screen = new GameScreen(switcher);
            switcher.Navigate(screen);
        }

        private void HighScoreButton_Click(object sender, RoutedEventArgs e)
        {
            HighScoreControl.GetHighScore();
        }
    }
}
