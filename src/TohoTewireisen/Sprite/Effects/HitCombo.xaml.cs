/*
 * Combo hit effect view, built like Hit: it is placed once, centred on the effect position,
 * registered as the effect's usercontrol, and starts Storyboard1 on load.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TohoTewireisen.Sprite.Effects
{
    public partial class HitCombo : UserControl
    {
        private double drawPosY;

        private double drawPosX;

        public HitCombo(Model.Effect.Effect ef)
        {
            this.InitializeComponent();
            ef.usercontrol = this;
            // Example: a 100 by 60 control sits 50 left of and 30 above the effect position.
            this.drawPosY = -0.5 * this.Height;
            this.drawPosX = -0.5 * this.Width;
            this.SetValue(Canvas.LeftProperty, ef.position.X + this.drawPosX);
            this.SetValue(Canvas.TopProperty, ef.position.Y + this.drawPosY);
        }

        private void userControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Storyboard1.Begin();
        }
    }
}
