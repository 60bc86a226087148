/*
 * Builds firmware file names from a version string: "1.2" yields "1.2_COP.dfu", "1.2_GUI.dfu" and
 * "1.2_DSP.b00", while the DSP kernel name is always "DSP_KERN.b00".
 */
namespace DorbeVex
{
    public class FileHelper
    {
        public static string CopDfuFileName(string version)
        {
            return string.Format("{0}_{1}.dfu", version, "COP");
        }

        public static string CopGuiDfuFileName(string version)
        {
            return string.Format("{0}_{1}.dfu", version, "GUI");
        }

        public static string DspFileName(string version)
        {
            return string.Format("{0}_{1}.b00", version, "DSP");
        }

        public static string DspKernelFileName()
        {
            return string.Format("{0}.b00", "DSP_KERN");
        }
    }
}
