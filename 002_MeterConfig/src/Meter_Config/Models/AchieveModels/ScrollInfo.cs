namespace Meter_Config.Models.Option
{
    public class ScrollInfo
    {
        public double Value { get; set; }

        public double ColumnsOnScreen { get; set; }
    }
}
