/*
 * Internal contract for graph parts that draw themselves onto a supplied Graphics.
 */
using System.Drawing;

namespace GraphComponents {
    internal interface IGraphElement {
        void Draw(Graphics graphics);
    }
}
