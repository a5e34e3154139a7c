/*
 * Root control that holds one page at a time. It starts on Title unless its XAML already supplied
 * content, and Navigate swaps in any other control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace TohoTewireisen
{
    public partial class PageSwitcher : UserControl
    {
        public PageSwitcher()
        {
            InitializeComponent();
            if (this.Content == null)
            {
                Navigate(new Title());
            }
        }

        public void Navigate(UserControl next)
        {
            this.Content = next;
        }
    }
}
