/*
 * Shows cumulative energy readings (A+, A-, |A|, R+, R-) from the meter and saves them to CSV.
 * UpdateCommand asks DlmsManager for current readings, optionally with transformation ratios
 * applied, and its callback replaces Model, which the view binds to. Save writes Model's rows to a
 * file chosen in a dialog. Model is serialized to JSON with the commands excluded, and it is
 * copied back through RestoreState.
 */
using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using MainWindowLib;
using Meter_Config.Managers;
using Meter_Config.Models;
using Meter_Config.Models.CSV;
using Meter_Config.Properties;
using MeterManagerDataBase;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// Model = EnergyModel
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class CurrentReadingsViewModel : BaseVM, IRestorablePage
    {
        /// <summary>
        /// Starts as a fresh EnergyModel, so the view has an object to bind to before the first
        /// read.
        /// </summary>
        private EnergyModel _model = new EnergyModel();
        private bool _needApplyTransformation = false;

        public CurrentReadingsViewModel()
        {
            SaveCommand = new RelayCommand(Save);
            UpdateCommand = new RelayCommand(() =>
            {
                // The transformation flag is read when the command runs, and the callback replaces
                // the whole Model rather than updating it.
                DlmsManager.Instance.ReadCurrentReadings(NeedApplyTransformation, value => { Model = value; });
            });
        }

        public EnergyModel Model
        {
            get => _model;
            set => Set(ref _model, value);
        }

        [JsonIgnore]
        public RelayCommand SaveCommand { get; set; }

        [JsonIgnore]
        public RelayCommand UpdateCommand { get; set; }

        public string EnergyTitle
        {
            get => AppTranslator.GetTranslatedString("Энергия нарастающим итогом");
        }

        public string ReadFromMeterTitle
        {
            get => AppTranslator.GetTranslatedString("Считать из прибора");
        }

        public string SaveDataAsFileTitle
        {
            get => AppTranslator.GetTranslatedString("Сохранить данные в файл");
        }

        public string ApplyTransformationTitle
        {
            get => AppTranslator.GetTranslatedString("Применять коэффициенты трансформации");
        }

        public string TimestampTitle
        {
            get => $@"{AppTranslator.AllTranslatedContent["Штамп времени"][AppTranslator.LanguageKey]}:";
        }

        public string TariffTitle
        {
            get => AppTranslator.GetTranslatedString("Тариф");
        }

        public string AplusTitle
        {
            get => AppTranslator.GetTranslatedString("A+");
        }

        public string AminusTitle
        {
            get => AppTranslator.GetTranslatedString("A-");
        }

        public string AbsoluteATitle
        {
            get => AppTranslator.GetTranslatedString("|A|");
        }

        public string RplusTitle
        {
            get => AppTranslator.GetTranslatedString("R+");
        }

        public string RminusTitle
        {
            get => AppTranslator.GetTranslatedString("R-");
        }

        public bool NeedApplyTransformation
        {
            get => _needApplyTransformation;
            set => Set(ref _needApplyTransformation, value);
        }

        #region Private
        private void Save()
        {
            // The default name joins the title, the current serial (or NoSerial when none is
            // known) and the time. Because hh is the 12-hour clock, saves twelve hours apart give
            // the same time part.
            var dialog = new SaveFileDialog
            {
                InitialDirectory = Settings.Default["CurrentReadingsSavePath"] as string,
                FileName = EnergyTitle + " " + (DlmsManager.Instance.CurrentSerial ?? "NoSerial ") + " " + DateTime.Now.ToString("hh-mm-ss dd-MM-yy"),
                DefaultExt = ".csv",
                Filter = "(.csv)|*.csv"
            };

            if (!(dialog.ShowDialog() == true))
                return;

            var fullFileName = dialog.FileName;
            // The chosen folder is saved in settings and becomes the dialog's starting folder next
            // time.
            Settings.Default["CurrentReadingsSavePath"] = new System.IO.FileInfo(fullFileName).Directory?.FullName;
            Settings.Default.Save();

            try
            {
                var writter = new CsvWritter(fullFileName);
                // Each entry of Model.ViewModel becomes one CSV line through CsvString, written
                // under Model.CsvHeader.
                writter.CreateCSV(Model.ViewModel.Select(m => m.CsvString()).ToList(), Model.CsvHeader);
            }
            catch (Exception ex)
            {
                // A write failure is only shown on the status panel and logged to the console; the
                // folder setting has already been saved by then.
                StatusPanelHelper.UpdateStatus("Не удалось сохранить файл");
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region IRestorablePage

        /// <summary>
        /// Only Model is copied from a saved page; NeedApplyTransformation keeps its current value,
        /// and a value of any other type is ignored.
        /// </summary>
        public void RestoreState(object value)
        {
            if (value is CurrentReadingsViewModel currentReadings)
            {
                Model = currentReadings.Model;
            }
        }

        #endregion 
    }
}
