/*
 * Vertical or horizontal direction choice, with Vertical as 0 and Horizontal as 1.
 */
namespace GraphComponents {
    public enum Orientation {
        Vertical,
        Horizontal
    }
}
