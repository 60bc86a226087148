/*
 * Flag set of grid line directions, where Grid sets both bits.
 */
using System;

namespace GraphComponents
{
    [FlagsAttribute()]
    public enum GridStyles
    {
        None    = 0x00,
        Horizontal = 0x01,
        Vertical = 0x02,
        Grid = 0x03 //Horizontal & Vertical
    }
}
