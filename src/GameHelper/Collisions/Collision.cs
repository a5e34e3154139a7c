/*
 * Base for collision shapes: it holds the shape's position, the object that owns it, a flag saying
 * whether it takes part in checks, and a link to a neighbouring shape.
 */
using System;

namespace GameHelper.Collisions
{
    public abstract class Collision
    {
        //! 判定する必要があるか?
        /**
		 * 判定タイプによって、
		 * あたり判定の必要、不ひつようが違ったりするため、
		 * そのための設定項目。
		 */
        public bool IsToCheck;

        //! 自分の座標
        public System.Windows.Point position;

        //! 隣の判定
        /**
		 * 判定は木構造になっているため、
		 * ここに、隣の判定を置いておく。
		 */
        public Collision next;

        /// <summary>
        /// 所有者
        /// </summary>
        public GameHelper.Model.Object Owner;

        /// <summary>
        /// A new shape starts with no neighbour and with checking switched on.
        /// </summary>
        public Collision(GameHelper.Model.Object obj)
        {
            Owner = obj;
            next = null;            
            IsToCheck = true;
        }
    }
}
