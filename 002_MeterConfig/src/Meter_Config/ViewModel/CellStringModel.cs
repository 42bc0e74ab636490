namespace Meter_Config.ViewModel
{
    public class CellStringModel
    {
        public string Title { get; set; }

        public string Value { get; set; }
    }
}
