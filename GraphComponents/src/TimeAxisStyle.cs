/*
 * Time axis label formats, where Smart and MinutesSeconds implicitly take the values 4 and 5.
 */
namespace GraphComponents {
    public enum TimeAxisStyle {
        Millisecond = 0,
        MillisecondWithUnitDisplay = 1,
        Second = 2,
        SecondWithUnitDisplay = 3,
        Smart,
        MinutesSeconds
    }
}
