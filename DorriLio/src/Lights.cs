/*
 * The keypad's status lamps as bits; NONE means the simulator has not connected yet.
 */
using System;

namespace DorriLio
{
    [Flags]
    public enum Lights
    {
        NONE = 0,
        POWER = 1,
        RUN = 2,
        FAIL = 4
    }
}
