/*
 * The cube images that show a parameter's state (green normal, yellow modified, red error). No art
 * exists for them: they are blank placeholders, a plain 16x16 square of the colour, drawn on first
 * use.
 */
using System.Drawing;

namespace TaldeLix.Properties
{
    internal class Resources
    {
        private static Bitmap cubeRed;
        private static Bitmap cubeYellow;
        private static Bitmap cubeGreen;

        internal static Bitmap cube_red
        {
            get
            {
                if (cubeRed == null)
                    cubeRed = Square(Color.Red);
                return cubeRed;
            }
        }

        internal static Bitmap cube_yellow
        {
            get
            {
                if (cubeYellow == null)
                    cubeYellow = Square(Color.Yellow);
                return cubeYellow;
            }
        }

        internal static Bitmap cube_green
        {
            get
            {
                if (cubeGreen == null)
                    cubeGreen = Square(Color.Green);
                return cubeGreen;
            }
        }

        private static Bitmap Square(Color color)
        {
            Bitmap b = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(color);
            }
            return b;
        }
    }
}
