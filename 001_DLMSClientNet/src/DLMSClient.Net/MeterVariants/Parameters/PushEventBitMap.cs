using System;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Битовая маска событий инициативного выхода (СПОДЭС 3)
    /// </summary>
    [Flags]
    public enum PushEventBitMap
    {
        None = 0
    }

    public static class PushEventHelper
    {
        public static readonly Dictionary<PushEventBitMap, string> PushDescription = new Dictionary<PushEventBitMap, string>();
    }
}
