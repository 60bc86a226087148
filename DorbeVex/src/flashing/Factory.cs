/*
 * Maps a CoP type index, as numbered in CopTypes, to a new flasher instance. Indexes 0-2 each get
 * their own class, while 3 (STM32F3) and any other value return null, which callers must check.
 */
namespace DorbeVex.flashing
{
    // The Factory class
    public class Factory
    {
        // The method that creates Products
        public static copFlash CreateCopFlash(int index)
        {
            copFlash cop_flash = null;

            switch (index)
            {
                case (int)CopTypes.AT89C51RE2:
                    cop_flash = new AT89C51RE2();
                    break;

                case (int)CopTypes.NXP_P89C669:
                    cop_flash = new P89C669();
                    break;

                case (int)CopTypes.SiLogC8051F581:
                    cop_flash = new SiLogC8051F581();
                    break;
            }
            return cop_flash;
        }
    }
}
