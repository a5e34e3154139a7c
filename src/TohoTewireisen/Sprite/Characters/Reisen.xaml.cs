/*
 * View of the Reisen model. It subscribes to the model's Moved event and, on construction and on
 * every event, places itself on the canvas from the model's position and lifts the ImageTewi part
 * by JumpPos.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TohoTewireisen.Model.Characters;

namespace TohoTewireisen.Sprite.Characters
{
    public partial class Reisen : UserControl
    {
        private Model.Characters.Reisen _model;

        public Reisen(Model.Characters.Reisen model)
        {
            this.InitializeComponent();

            this._model = model;
            this._model.Moved += new EventHandler(this.modelMoved);

            this.SetProperty();
        }

        private void modelMoved(Object obj, EventArgs e)
        {
            this.SetProperty();
        }

        /// <summary>
        /// Anchors the sprite bottom-centre on the model position; the upper image rises by
        /// JumpPos.
        /// </summary>
        private void SetProperty()
        {
            this.SetValue(Canvas.LeftProperty, this._model.position.X - this.Width / 2);
            this.SetValue(Canvas.TopProperty, this._model.position.Y - this.Height);

            // Example: JumpPos 70 at the top of a jump sets ImageTewi's top to -85; at rest it
            // stays at -15.
            this.ImageTewi.SetValue(Canvas.TopProperty, -15 - this._model.JumpPos);
        }
    }
}
