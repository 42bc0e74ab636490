/*
 * A modal window where the user picks a .bin or .hex firmware file and then confirms. The picked
 * path goes into the static UpdateDeviceViewModel.fullPath, so code that opened the window reads
 * the choice from there once ShowDialog returns true. The window's own text is filled in from the
 * translation table when it is built.
 */
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using Meter_Config.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Meter_Config.View
{
    /// <summary>
    /// Логика взаимодействия для SelectFirmwareFileLocal.xaml
    /// </summary>
    public partial class SelectFirmwareFileLocal : Window
    {
        public SelectFirmwareFileLocalViewModel vm { get; set; } = new SelectFirmwareFileLocalViewModel();

        private ClientDLMS client { get; set; }

        public static BaseMeter selectedMeterType { get; set; }

        public SelectFirmwareFileLocal(ClientDLMS client)
        {
            this.client = client;
            InitializeComponent();
            // Labels are looked up by their Russian source text and then indexed by the current
            // language key, so the text here has to match a table entry exactly.
            this.PleaseSelectFirmware.Text = (string)AppTranslator.AllTranslatedContent["Пожалуйста, выберите файл прошивки (.hex или .bin) и нажмите Продолжить"][AppTranslator.LanguageKey];

            this.btnOpenFile.Content = (string)AppTranslator.AllTranslatedContent["Выбрать файл прошивки"][AppTranslator.LanguageKey];

        }

        private void FirmwareSelected_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and makes ShowDialog return true; if no file
            // was picked, fullPath keeps whatever value it already had.
            this.DialogResult = true;
           
        }

        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            // Each filter is a description|pattern pair; the *.hex* pattern also matches
            // extensions that only begin with .hex.
            ofd.Filter = "bin файлы (*.bin)|*.bin|hex файлы (*.hex*)|*.hex*";
            // Cancelling leaves both the shown file name and fullPath unchanged.
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.SelectedFileName.Text = ofd.FileName;
                UpdateDeviceViewModel.fullPath = ofd.FileName;
            }
        }
    }
}
