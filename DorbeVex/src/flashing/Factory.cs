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
                case 0:
                    cop_flash = new AT89C51RE2();
                    break;

                case 1:
                    cop_flash = new P89C669();
                    break;

                case 2:
                    cop_flash = new SiLogC8051F581();
                    break;
            }
            return cop_flash;
        }
    }
}
