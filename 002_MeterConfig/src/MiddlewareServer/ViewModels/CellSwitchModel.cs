/*
 * Pairs a display title, fixed at construction, with an optional double value that stays null
 * until a caller assigns one.
 */
using Gurux.DLMS.Objects.Enums;
using GalaSoft.MvvmLight;

namespace Meter_Config.Managers
{
#pragma warning disable IDE1006 // Стили именования
    public class DoubleCelllModel
    {
        public DoubleCelllModel(string title)
        {
            Title = title;
        }
        public double? Value { get; set; }
        public string Title { get; set; }
    }
#pragma warning restore IDE1006 // Стили именования
}
