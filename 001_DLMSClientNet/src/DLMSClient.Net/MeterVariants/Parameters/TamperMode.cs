using System;
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Режимы реакции счётчика на вскрытие и внешние воздействия (битовая маска)
    /// </summary>
    [Flags]
    public enum TamperMode
    {
        Magnet = 1
    }

    public static class TamperHelper
    {
        public static readonly Dictionary<TamperMode, string> TamperDescription = new Dictionary<TamperMode, string>
        {
            { TamperMode.Magnet, "Воздействие магнитного поля" }
        };
    }
}
