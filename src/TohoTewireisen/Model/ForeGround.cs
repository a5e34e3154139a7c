/*
 * Foreground base whose Update hides BaseObject.Update with new, so calls made through a
 * BaseObject reference run the base version and raise Moved.
 */
namespace TohoTewireisen.Model
{
    public abstract class ForeGround : BaseObject
    {
        public abstract new void Update();
    }
}
