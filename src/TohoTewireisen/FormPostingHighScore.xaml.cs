/*
 * User control for sending a score through a Ranking object and showing the ranking it returns.
 * Score must be set before submitting. Submit and GetHighScore go through the Ranking instance,
 * whose error and receive events, wired in the constructor, either report a failure or fill the
 * data grid and switch to the result panel. Cancel and close hide the whole control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GameHelper;

namespace TohoTewireisen
{
    public partial class FormPostingHighScore : UserControl
    {
        /// <summary>
        /// Write-only; keeps the text for posting and shows it in TextBlockScore.
        /// </summary>
        public string Score
        {
            set
            {
                this.score = value;
                this.TextBlockScore.Text = value;
            }
        }
        Ranking ranking = new Ranking();
        private string score;

        public FormPostingHighScore()
        {
            this.InitializeComponent();

            ranking.RankingError += new Ranking.RankingErrorHandler(error);
            ranking.RankingReceive += new Ranking.RankingReceiveHandler(receive);
            this.Result.Visibility = Visibility.Collapsed;
        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // An empty name is refused before anything is posted.
            if (this.TextName.Text == "")
            {
                MessageBox.Show("Input your name.");
                return;
            }

            this.ranking.PostScore(this.TextName.Text, this.score);
            // Disabled to stop repeat posts; among the shown handlers, only the error handler
            // re-enables it.
            this.BtnSubmit.IsEnabled = false;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Asks the Ranking object to cancel before the control is hidden.
            this.ranking.Cancel();

            this.PostingCanvas.Visibility = Visibility.Collapsed;
            this.Result.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Collapsed;
        }

        public void GetHighScore()
        {
            this.PostingCanvas.Visibility = Visibility.Collapsed;
            // Shows the result panel instead of the posting form before requesting the ranking.
            this.Result.Visibility = Visibility.Visible;

            this.ranking.GetScore();

            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// エラー時に実行されるメソッド
        /// </summary>
        private void error(object sender, RankingErrorEventArgs e)
        {
            MessageBox.Show(e.Error);
            this.BtnSubmit.IsEnabled = true;
        }

        /// <summary>
        /// ランキングを取得した時に実行されるメソッド
        /// </summary>
        private void receive(object sender, RankingReceiveEventArgs e)
        {
            this.DataGridRanking.ItemsSource = e.data;
            this.PostingCanvas.Visibility = Visibility.Collapsed;
            this.Result.Visibility = Visibility.Visible;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.PostingCanvas.Visibility = Visibility.Collapsed;
            this.Result.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Collapsed;
        }
    }
}
