namespace TORLERIODfuse
{
    /// <summary>
    /// One sector of the device memory map, as read from the DFU interface string descriptor.
    /// </summary>
    public class MappingSector
    {
        public enum SectorType
        {
            STDFU_SECTOR_FLASH,
            STDFU_SECTOR_OPTION_BYTES,
            STDFU_SECTOR_OPT_MEM,
            STDFU_SECTOR_DEV_FEATURE,
            STDFU_SECTOR_UNKNOWN,
        }

        public string Name;
        public SectorType Type;
        public uint DwStartAddress;
        public uint DwSectorSize;
        public ushort WSectorIndex;

        public MappingSector(string name, SectorType type, uint startAddress, uint sectorSize, ushort sectorIndex)
        {
            Name = name;
            Type = type;
            DwStartAddress = startAddress;
            DwSectorSize = sectorSize;
            WSectorIndex = sectorIndex;
        }
    }
}
