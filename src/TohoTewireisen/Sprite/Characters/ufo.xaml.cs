/*
 * View of a ufo model. It registers itself as the model's usercontrol, shows the image chosen by
 * imagetype, and follows the model's Moved event, anchoring its bottom centre on the model
 * position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TohoTewireisen.Model.Characters;

namespace TohoTewireisen.Sprite.Characters
{
    public partial class ufo : UserControl
    {
        private Model.Characters.ufo _model;

        System.Windows.Controls.Image[] images;

        public ufo(Model.Characters.ufo model)
        {
            this.InitializeComponent();
            // The array order must match the ImageType values, because the enum cast is used as
            // the index.
            this.images = new Image[(int)Model.Characters.ufo.ImageType.MAX] { Image_ufo_b, Image_ufo_g, Image_ufo_r, Image_unko, Image_unko_g };
            this._model = model;
            this._model.usercontrol = this;
            this._model.Moved += new EventHandler(this.modelMoved);

            this.images[(int)this._model.imagetype].Visibility = Visibility.Visible;

            this.SetProperty();
        }

        private void modelMoved(Object obj, EventArgs e)
        {
            this.SetProperty();
        }

        private void SetProperty()
        {
            this.SetValue(Canvas.LeftProperty, this._model.position.X - this.Width / 2);
            this.SetValue(Canvas.TopProperty, this._model.position.Y - this.Height);
        }
    }
}
