/*
 * Carries no data; sending it makes GeneralDataViewModel fetch the passport data again.
 */
namespace Meter_Config.ViewModel
{
    public class GeneralDataUpdateMessage
    {
    }
}
