/*
 * Loads four block lists with HexData.FromFile from fixed files under hex/required into shared
 * static fields; Init must run before they are read.
 */
using System.Collections.Generic;

namespace IntelHex
{
    public class HexContainer
    {
        public static List<HexData> TIKernel = null;
        public static List<HexData> TIClear = null;
        public static List<HexData> TIErase = null;
        public static List<HexData> TIProgram = null;
        public static void Init(string appPath)
        {
            // If a file is missing or malformed, FromFile throws, so the later fields stay null
            // and Loaded stays false.
            TIKernel = HexData.FromFile(appPath + "/hex/required/krnl24xx.hex");
            TIClear = HexData.FromFile(appPath + "/hex/required/clr24_x1.hex");
            TIErase = HexData.FromFile(appPath + "/hex/required/era24_x1.hex");
            TIProgram = HexData.FromFile(appPath + "/hex/required/prg24_x1.hex");
        }
        public static bool Loaded { get { if (TIKernel != null && TIClear != null && TIErase != null && TIProgram != null) return true; else return false; } }
    }
}
