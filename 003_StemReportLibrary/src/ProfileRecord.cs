/*
 * Pairs one byte value with the time it was recorded.
 */
using System;

namespace StemReportLibrary
{
    public class ProfileRecord
    {
        public DateTime Time { get; set; }
        public byte RecordValue { get; set; }
    }


}
