/*
 * Message payload that carries the newly selected calendar year.
 */
namespace Meter_Config.ViewModel
{
    public class YearChanged
    {
        public int Year { get; set; }
    }
}
