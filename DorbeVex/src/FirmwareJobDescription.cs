/*
 * Plain settable record describing a firmware job: a port name, a folder, two source file names
 * and a job type.
 */
using System;

namespace DorbeVex
{
    public class FirmwareJobDescription
    {
        public string ComPortName { get; set; }
        public string FolderPath { get; set; }
        public string SourceFile1 { get; set; }
        public string SourceFile2 { get; set; }
        public JobType Type { get; set; }
    }
}
