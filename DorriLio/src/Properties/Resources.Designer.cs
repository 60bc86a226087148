/*
 * Typed access to the bitmaps in Resources.resx: keypad buttons and lamps, the keyboard and print
 * backgrounds, tool-strip images and wizard pictures. No artwork exists for them: each bitmap is a
 * blank (transparent) placeholder PNG of the right size in src/Resources/.
 */
namespace DorriLio.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DorriLio.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap background
        {
            get
            {
                object obj = ResourceManager.GetObject("background", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap background1
        {
            get
            {
                object obj = ResourceManager.GetObject("background1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap fwd
        {
            get
            {
                object obj = ResourceManager.GetObject("fwd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap fwd_down
        {
            get
            {
                object obj = ResourceManager.GetObject("fwd_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap rev
        {
            get
            {
                object obj = ResourceManager.GetObject("rev", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap rev_down
        {
            get
            {
                object obj = ResourceManager.GetObject("rev_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap prog
        {
            get
            {
                object obj = ResourceManager.GetObject("prog", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap prog_down
        {
            get
            {
                object obj = ResourceManager.GetObject("prog_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap shift
        {
            get
            {
                object obj = ResourceManager.GetObject("shift", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap shift_down
        {
            get
            {
                object obj = ResourceManager.GetObject("shift_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap stop1
        {
            get
            {
                object obj = ResourceManager.GetObject("stop1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap stop_down
        {
            get
            {
                object obj = ResourceManager.GetObject("stop_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap enter
        {
            get
            {
                object obj = ResourceManager.GetObject("enter", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap enter_down
        {
            get
            {
                object obj = ResourceManager.GetObject("enter_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap up
        {
            get
            {
                object obj = ResourceManager.GetObject("up", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap up_down
        {
            get
            {
                object obj = ResourceManager.GetObject("up_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap down
        {
            get
            {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap down_down
        {
            get
            {
                object obj = ResourceManager.GetObject("down_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap green_on
        {
            get
            {
                object obj = ResourceManager.GetObject("green_on", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap red_on
        {
            get
            {
                object obj = ResourceManager.GetObject("red_on", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap statuspanel
        {
            get
            {
                object obj = ResourceManager.GetObject("statuspanel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap pause
        {
            get
            {
                object obj = ResourceManager.GetObject("pause", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap start
        {
            get
            {
                object obj = ResourceManager.GetObject("start", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap fittoscreen_on
        {
            get
            {
                object obj = ResourceManager.GetObject("fittoscreen_on", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap fittoscreen_off
        {
            get
            {
                object obj = ResourceManager.GetObject("fittoscreen_off", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap jumper
        {
            get
            {
                object obj = ResourceManager.GetObject("jumper", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap jumper5
        {
            get
            {
                object obj = ResourceManager.GetObject("jumper5", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap progress
        {
            get
            {
                object obj = ResourceManager.GetObject("progress", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
