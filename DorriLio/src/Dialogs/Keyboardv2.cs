/*
 * The keypad simulator opened when the old GUI is not chosen in the options. It is the same
 * keypad, display and tip window as Keyboard, bound to the same drive.
 */
using System;
using ZenvoRia;

namespace DorriLio.Dialogs
{
    public class Keyboardv2 : Keyboard
    {
        public Keyboardv2(TORLERIOSinus target)
            : base(target)
        {
        }
    }
}
