using DLMSClient.Net.BaseTypes;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;
using System.Data;

namespace Meter_Config.ViewModel
{
    public class TelemetryViewModel : BaseVM
    {
        private TelemertryModels _model;
        private DataView _table;
        private bool _needApplyTransformation;

        public TelemetryViewModel()
        {
            UpdateCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.ReadTelemetry(model =>
                {
                    _model = model;
                    UpdateTable();
                });
            });
        }

        public DataView Table
        {
            get => _table;
            set => Set(ref _table, value);
        }

        public bool NeedApplyTransformation
        {
            get => _needApplyTransformation;
            set
            {
                Set(ref _needApplyTransformation, value);
                UpdateTable();
            }
        }

        public RelayCommand UpdateCommand { get; }

        public string TelemetryTitle => AppTranslator.GetTranslatedString("Телеизмерения");

        public string ApplyTransformationTitle => AppTranslator.GetTranslatedString("Применять коэффициенты трансформации");

        private void UpdateTable()
        {
            if (_model != null)
                Table = _model.GetTable(NeedApplyTransformation).DefaultView;
        }
    }
}
