/*
 * Hit effect view that is placed once, centred on the effect's position. It registers itself as
 * the effect's usercontrol and starts Storyboard1 when loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GameHelper.Model;
using TohoTewireisen.Model.Effect;

namespace TohoTewireisen.Sprite.Effects
{
    public partial class Hit : UserControl
    {
        private double drawPosY;

        private double drawPosX;

        public Hit(Effect ef)
        {
            this.InitializeComponent();
            ef.usercontrol = this;
            // Half-size offsets centre the control on the effect position; Width and Height are
            // read after InitializeComponent has loaded the control.
            this.drawPosY = -0.5 * this.Height;
            this.drawPosX = -0.5 * this.Width;

            this.SetValue(Canvas.LeftProperty, ef.position.X + this.drawPosX);
            this.SetValue(Canvas.TopProperty, ef.position.Y + this.drawPosY);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Storyboard1.Begin();
        }
    }
}
