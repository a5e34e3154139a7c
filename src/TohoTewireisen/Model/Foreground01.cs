/*
 * Foreground model whose Update does nothing but call OnMoved with itself each frame.
 */
using System;
using System.Windows;

namespace TohoTewireisen.Model
{
    public class Foreground01 : ForeGround
    {
        int substatus = 0;

        public override void Update()
        {
            OnMoved(this);
        }

        public override void Remove()
        {
            throw new NotImplementedException();
        }
    }
}
