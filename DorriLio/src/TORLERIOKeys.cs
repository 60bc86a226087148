/*
 * The keypad keys held down, as bits, so a key combined with SHIFT is one value (SHIFT | UP).
 * Tips in default/tips.cfg name them by member name.
 */
using System;

namespace DorriLio
{
    [Flags]
    public enum TORLERIOKeys
    {
        NONE = 0,
        FWD = 1,
        REV = 2,
        PROG = 4,
        SHIFT = 8,
        STOP = 16,
        ENTER = 32,
        UP = 64,
        DOWN = 128
    }
}
