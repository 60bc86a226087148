/*
 * The keypad simulator's operating state as bits: external or local control, programming, tuning
 * and waiting can be set together, and callers test each with a mask. Tips in default/tips.cfg
 * name them by member name.
 */
using System;

namespace DorriLio
{
    [Flags]
    public enum Modes
    {
        EXT_MODE = 1,
        LOCAL_MODE = 2,
        PROG_MODE = 4,
        TUNING_MODE = 8,
        WAIT = 16
    }
}
