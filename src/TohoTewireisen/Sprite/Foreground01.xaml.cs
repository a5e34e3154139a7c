/*
 * Foreground view placed at construction so that its bottom centre sits on the model's position;
 * it is also subscribed to the model's Moved event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TohoTewireisen.Sprite
{
    public partial class Foreground01 : UserControl
    {
        private double drawPosY;

        private double drawPosX;

        public Foreground01(Model.Foreground01 model)
        {
            this.InitializeComponent();
            model.Moved += new EventHandler(this._model_moved);
            // Offsetting by the full height puts the bottom edge on the model's Y, and half the
            // width centres it horizontally.
            this.drawPosY = -this.Height;
            this.drawPosX = -0.5 * this.Width;
            this.SetProperty(model);
        }

        void _model_moved(object sender, EventArgs e)
        {
        }
        private void SetProperty(Model.Foreground01 model)
        {
            this.SetValue(Canvas.LeftProperty, model.position.X + this.drawPosX);
            this.SetValue(Canvas.TopProperty, model.position.Y + this.drawPosY);
        }
    }
}
