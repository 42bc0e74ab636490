using DLMSClient.Net.BaseTypes;
using System.Reflection;

namespace Meter_Config.ViewModel
{
    public class AboutViewModel : BaseVM
    {
        public string AboutTitle => AppTranslator.GetTranslatedString("О программе");

        public string VersionTitle => AppTranslator.GetTranslatedString("Версия");

        public string ProgramName => "Garlania Tools";

        public string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
}
