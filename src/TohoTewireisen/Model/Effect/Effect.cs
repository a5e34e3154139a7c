/*
 * Short-lived effect model that counts its updates and, from the 42nd call on, adds itself to
 * GameScreen's effect deletion list.
 */
using System.Collections.Generic;
using System.Windows;

namespace TohoTewireisen.Model.Effect
{
    public class Effect : BaseObject
    {
        int substatus = 0;

        public void Update()
        {
            if (this.substatus > 40)
            {
                this.Remove();
            }
            this.substatus++;
        }

        public override void Remove()
        {
            GameScreen.Instance.InstancesEffect2Del.Add(this);
        }
    }
}
