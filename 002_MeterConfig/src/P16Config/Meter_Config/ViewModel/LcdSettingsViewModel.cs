/*
 * Maps LcdSettings backlight values to translated display strings, so a view can bind a list of
 * choices and the selected string converts back to the enum value.
 */
using System.Collections.Generic;
using System.Linq;
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight;

namespace Meter_Config.ViewModel
{
    public class LcdSettingsViewModel : ObservableObject
    {
        /// <summary>
        /// Keys are translated once, when the static field is first initialized, so a later
        /// language change does not alter them.
        /// </summary>
        private static Dictionary<string, LcdSettings> Description = new Dictionary<string, LcdSettings>
        {
            { AppTranslator.GetTranslatedString("Выключается по не активности кнопок"), LcdSettings.AutomaticOffSfterN },
            { AppTranslator.GetTranslatedString("Постоянно включена"), LcdSettings.AlwaysOn },
        };

        public LcdSettingsViewModel(LcdSettings settings)
        {
            // First throws if settings matches no entry; only AutomaticOffSfterN and AlwaysOn are
            // listed.
            BacklightSelectedValue = Description.First(d => d.Value == settings).Key;
        }

        public LcdSettings GetModel()
        {
            // Throws KeyNotFoundException if BacklightSelectedValue holds a string not found in
            // BacklightModes.
            return Description[BacklightSelectedValue];
        }


        public List<string> BacklightModes => Description.Keys.ToList();
        public string BacklightSelectedValue { get; set; }
    }
}
