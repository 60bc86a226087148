/*
 * Graduation placement choices: none, center, or either of two edges.
 */
namespace GraphComponents {
    public enum Graduation {
        None   = 0,
        Center = 1,
        Edge1  = 2,
        Edge2  = 3
    }
}
