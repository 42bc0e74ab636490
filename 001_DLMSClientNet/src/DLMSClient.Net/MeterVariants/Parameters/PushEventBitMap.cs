using System;
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Битовая маска событий инициативного выхода (СПОДЭС 3)
    /// </summary>
    [Flags]
    public enum PushEventBitMap : uint
    {
        None = 0,
        Bit0 = 1u << 0,
        Bit1 = 1u << 1,
        Bit2 = 1u << 2,
        Bit3 = 1u << 3,
        Bit4 = 1u << 4,
        Bit5 = 1u << 5,
        Bit6 = 1u << 6,
        Bit7 = 1u << 7,
        Bit8 = 1u << 8,
        Bit9 = 1u << 9,
        Bit10 = 1u << 10,
        Bit11 = 1u << 11,
        Bit12 = 1u << 12,
        Bit13 = 1u << 13,
        Bit14 = 1u << 14,
        Bit15 = 1u << 15,
        Bit16 = 1u << 16,
        Bit17 = 1u << 17,
        Bit18 = 1u << 18,
        Bit19 = 1u << 19,
        Bit20 = 1u << 20,
        Bit21 = 1u << 21,
        Bit22 = 1u << 22,
        Bit23 = 1u << 23,
        Bit24 = 1u << 24,
        Bit25 = 1u << 25,
        Bit26 = 1u << 26,
        Bit27 = 1u << 27,
        Bit28 = 1u << 28,
        Bit29 = 1u << 29,
        Bit30 = 1u << 30,
        Bit31 = 1u << 31
    }

    public static class PushEventHelper
    {
        public static readonly Dictionary<PushEventBitMap, string> PushDescription =
            Enumerable.Range(0, 32).ToDictionary(bit => (PushEventBitMap)(1u << bit), bit => "Событие, бит " + bit);
    }
}
