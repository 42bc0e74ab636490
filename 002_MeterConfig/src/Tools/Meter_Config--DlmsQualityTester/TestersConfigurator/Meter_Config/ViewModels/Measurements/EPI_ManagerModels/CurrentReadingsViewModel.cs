using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.Dlms;
using GalaSoft.MvvmLight.Command;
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
        private EnergyModel _model = new EnergyModel();
        private bool _needApplyTransformation = false;

        public CurrentReadingsViewModel()
        {
            SaveCommand = new RelayCommand(Save);
            UpdateCommand = new RelayCommand(() =>
            {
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
            get => AppTranslator.AllTranslatedContent["Энергия нарастающим итогом"][AppTranslator.LanguageKey];
        }

        public string ReadFromMeterTitle
        {
            get => AppTranslator.AllTranslatedContent["Считать из прибора"][AppTranslator.LanguageKey];
        }

        public string SaveDataAsFileTitle
        {
            get => AppTranslator.AllTranslatedContent["Сохранить данные в файл"][AppTranslator.LanguageKey];
        }

        public string ApplyTransformationTitle
        {
            get => AppTranslator.AllTranslatedContent["Применять коэффициенты трансформации"][AppTranslator.LanguageKey];
        }

        public string TimestampTitle
        {
            get => $@"{AppTranslator.AllTranslatedContent["Штамп времени"][AppTranslator.LanguageKey]}:";
        }

        public string TariffTitle
        {
            get => AppTranslator.AllTranslatedContent["Тариф"][AppTranslator.LanguageKey];
        }

        public string AplusTitle
        {
            get => AppTranslator.AllTranslatedContent["A+"][AppTranslator.LanguageKey];
        }

        public bool NeedApplyTransformation
        {
            get => _needApplyTransformation;
            set => Set(ref _needApplyTransformation, value);
        }

        #region Private
        private void Save()
        {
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
            Settings.Default["CurrentReadingsSavePath"] = new System.IO.FileInfo(fullFileName).Directory?.FullName;
            Settings.Default.Save();

            var writter = new CsvWritter(fullFileName);
            writter.CreateCSV(Model.ViewModel.Select(m => m.CsvString()).ToList(), Model.CsvHeader);
        }
        #endregion

        #region IRestorablePage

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
