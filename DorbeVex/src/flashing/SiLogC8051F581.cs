/*
 * Reuses the whole AT89C51RE2 flashing procedure and changes only the display name, the baud rate
 * (115200) and the two erase timeouts.
 */
namespace DorbeVex.flashing
{
    public class SiLogC8051F581 : AT89C51RE2
    {
        protected override int BaudRate
        {
            get { return 115200; }
        }

        protected override double EraseCommandTimeout
        {
            get { return 4; }
        }

        protected override double EraseTimeout
        {
            get { return 20; }
        }

        public SiLogC8051F581()
        {
            Name = "SiLog C8051F581";
        }
    }
}
