/*
 * Text placement options, including a Smart mode and None.
 */
namespace GraphComponents
{
    public enum TextAlignment
    {
        AbsoluteCenter,
        BarValueCenter,
        Smart,
        None
    }
}
