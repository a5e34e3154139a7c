/*
 * Base for game models: it adds motion values, a link to the object's user control and a Moved
 * callback. Update only raises Moved, so an override that still wants the callback must call
 * base.Update or OnMoved.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace TohoTewireisen.Model
{
    public abstract class BaseObject : GameHelper.Model.Object
    {
        public EventHandler Moved;

        public Point velocity;      // 速度
        public double speed;        // 速さ
        public double radian;       // 角度

        /// <summary>
        /// オブジェクトの持つユーザーコントロールへの参照
        /// </summary>
        public UserControl usercontrol;

        /// <summary>
        /// UserControlを画面から削除する
        /// </summary>
        public abstract void Remove();

        /// <summary>
        /// Invokes Moved with the given sender only when a handler is set.
        /// </summary>
        protected void OnMoved(object sender)
        {
            if (Moved != null)
                Moved(sender, new EventArgs());
        }

        public virtual void Update()
        {
            OnMoved(this);
        }       

    }
}
