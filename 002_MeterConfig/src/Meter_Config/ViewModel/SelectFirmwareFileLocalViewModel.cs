/*
 * Holds two translated strings for a firmware file picker as public fields. The title is
 * translated in its initializer and again in the constructor, while SelectFirmwareFile starts
 * empty and gets its text only in the constructor.
 */
namespace Meter_Config.ViewModel
{
    using DLMSClient.Net.BaseTypes;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Ioc;

    public class SelectFirmwareFileLocalViewModel : ViewModelBase
    {
        public string SelectFirmwareFile = string.Empty;
        public string SelectFirmwareFileTitle = AppTranslator.GetTranslatedString("Выбор файла прошивки");

        public SelectFirmwareFileLocalViewModel()
        {
            SelectFirmwareFile = AppTranslator.GetTranslatedString("Выбрать файл прошивки");
            SelectFirmwareFileTitle = AppTranslator.GetTranslatedString("Выбор файла прошивки");
        }
    }
}
