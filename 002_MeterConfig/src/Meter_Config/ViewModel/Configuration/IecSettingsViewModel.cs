/*
 * Edits absolute and relative thresholds plus the transformation-coefficient flag, and moves them
 * to and from the meter through DlmsManager.Instance. ReadCommand asks for the current settings
 * and, when the result is ok, loads them into the nested IecVm; WriteCommand turns IecVm back into
 * an IecSettings and sends it. IecVm shows relative thresholds as percentages while IecSettings
 * carries them as fractions, so the two conversion methods scale by 100 in opposite directions and
 * must be changed together.
 */
using System.Windows;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;

namespace Meter_Config.ViewModel.Configuration
{
    public class IecSettingsViewModel : BaseVM
    {

        /// <summary>
        /// Neither command gets a CanExecute delegate, so both stay enabled whether or not a read
        /// has happened first.
        /// </summary>
        public RelayCommand WriteCommand { get; set; }
        public RelayCommand ReadCommand { get; set; }

        /// <summary>
        /// Created once and never replaced, so views bound to it keep the same instance and reads
        /// update its properties in place.
        /// </summary>
        public IecVm Model { get; private set; } = new IecVm();

        public IecSettingsViewModel()
        {
            // The false argument is MvvmLight's keepTargetAlive flag, so the command holds its
            // action through a weak reference rather than a strong one.
            WriteCommand = new RelayCommand(
                () =>
                {
                    // Sends whatever Model holds at the moment, including defaults of zero and
                    // false if nothing was read or typed; no result is inspected here.
                    DlmsManager.Instance.WriteIec(Model.GetModel());
                },
                false
            );


            ReadCommand = new RelayCommand(
                () =>
                {
                    // The callback only copies the value when IsOk is true, so a failed read
                    // leaves the fields showing their earlier values.
                    DlmsManager.Instance.GetIecSettings(
                        res =>
                        {
                            if (res.IsOk) Model.UpdateModel(res.Value);
                        }
                    );
                },
                false);
        }

        /// <summary>
        /// Bindable mirror of IecSettings whose only job beyond change notification is the
        /// percent-to-fraction scaling of the six relative thresholds.
        /// </summary>
        public class IecVm : ObservableObject
        {
            private double absoluteVoltageThreshold;
            private double absoluteAmperageThreshold;
            private double absoluteFrequencyThreshold;
            private double absoluteActivePowerThreshold;
            private double absoluteReactivePowerThreshold;
            private double absoluteFullPowerThreshold;
            /// <summary>
            /// The six relative fields hold percentages as the user sees them, for example 5 for
            /// five percent.
            /// </summary>
            private double relativeVoltageThreshold;
            private double relativeAmperageThreshold;
            private double relativeFrequencyThreshold;
            private double relativeActivePowerThreshold;
            private double relativeReactivePowerThreshold;
            private double relativeFullPowerThreshold;
            private bool isTransformationCoefficientApplied;

            public double AbsoluteVoltageThreshold
            {
                get => absoluteVoltageThreshold;
                set => Set(ref absoluteVoltageThreshold, value);
            }

            public double AbsoluteAmperageThreshold
            {
                get => absoluteAmperageThreshold;
                set => Set(ref absoluteAmperageThreshold, value);
            }

            public double AbsoluteFrequencyThreshold
            {
                get => absoluteFrequencyThreshold;
                set => Set(ref absoluteFrequencyThreshold, value);
            }

            public double AbsoluteActivePowerThreshold
            {
                get => absoluteActivePowerThreshold;
                set => Set(ref absoluteActivePowerThreshold, value);
            }

            public double AbsoluteReactivePowerThreshold
            {
                get => absoluteReactivePowerThreshold;
                set => Set(ref absoluteReactivePowerThreshold, value);
            }

            public double AbsoluteFullPowerThreshold
            {
                get => absoluteFullPowerThreshold;
                set => Set(ref absoluteFullPowerThreshold, value);
            }

            public double RelativeVoltageThreshold
            {
                get => relativeVoltageThreshold;
                set => Set(ref relativeVoltageThreshold, value);
            }

            public double RelativeAmperageThreshold
            {
                get => relativeAmperageThreshold;
                set => Set(ref relativeAmperageThreshold, value);
            }

            public double RelativeFrequencyThreshold
            {
                get => relativeFrequencyThreshold;
                set => Set(ref relativeFrequencyThreshold, value);
            }

            public double RelativeActivePowerThreshold
            {
                get => relativeActivePowerThreshold;
                set => Set(ref relativeActivePowerThreshold, value);
            }

            public double RelativeReactivePowerThreshold
            {
                get => relativeReactivePowerThreshold;
                set => Set(ref relativeReactivePowerThreshold, value);
            }

            public double RelativeFullPowerThreshold
            {
                get => relativeFullPowerThreshold;
                set => Set(ref relativeFullPowerThreshold, value);
            }

            public bool IsTransformationCoefficientApplied
            {
                get => isTransformationCoefficientApplied;
                set => Set(ref isTransformationCoefficientApplied, value);
            }

            /// <summary>
            /// Absolute thresholds and the flag pass through unchanged; each relative one is
            /// divided by 100, so 5 on screen becomes 0.05 in the returned IecSettings. A new
            /// object is built on every call, so later edits do not affect one already sent.
            /// </summary>
            public IecSettings GetModel()
            {
                return new IecSettings()
                {
                    AbsoluteActivePowerThreshold = AbsoluteActivePowerThreshold,
                    AbsoluteAmperageThreshold = AbsoluteAmperageThreshold,
                    AbsoluteFrequencyThreshold = AbsoluteFrequencyThreshold,
                    AbsoluteFullPowerThreshold = AbsoluteFullPowerThreshold,
                    AbsoluteReactivePowerThreshold = AbsoluteReactivePowerThreshold,
                    AbsoluteVoltageThreshold = AbsoluteVoltageThreshold,
                    RelativeActivePowerThreshold = RelativeActivePowerThreshold / 100.0,
                    RelativeAmperageThreshold = RelativeAmperageThreshold / 100.0,
                    RelativeFrequencyThreshold = RelativeFrequencyThreshold / 100.0,
                    RelativeFullPowerThreshold = RelativeFullPowerThreshold / 100.0,
                    RelativeReactivePowerThreshold = RelativeReactivePowerThreshold / 100.0,
                    RelativeVoltageThreshold = RelativeVoltageThreshold / 100.0,
                    IsTransformationCoefficientApplied = IsTransformationCoefficientApplied
                };
            }

            /// <summary>
            /// Inverse of GetModel: a null argument returns early and keeps current values, and
            /// fractions are multiplied by 100, so 0.05 read from the meter shows as 5. Because
            /// this is double arithmetic, some fractions come back with residue, such as 0.07
            /// becoming 7.000000000000001.
            /// </summary>
            public void UpdateModel(IecSettings newModel)
            {
                if (newModel == null)
                    return;
                // Each assignment goes through Set and raises PropertyChanged separately, only
                // when the value differs.
                AbsoluteActivePowerThreshold = newModel.AbsoluteActivePowerThreshold;
                AbsoluteAmperageThreshold = newModel.AbsoluteAmperageThreshold;
                AbsoluteFrequencyThreshold = newModel.AbsoluteFrequencyThreshold;
                AbsoluteFullPowerThreshold = newModel.AbsoluteFullPowerThreshold;
                AbsoluteReactivePowerThreshold = newModel.AbsoluteReactivePowerThreshold;
                AbsoluteVoltageThreshold = newModel.AbsoluteVoltageThreshold;
                RelativeActivePowerThreshold = newModel.RelativeActivePowerThreshold * 100.0;
                RelativeAmperageThreshold = newModel.RelativeAmperageThreshold * 100.0;
                RelativeFrequencyThreshold = newModel.RelativeFrequencyThreshold * 100.0;
                RelativeFullPowerThreshold = newModel.RelativeFullPowerThreshold * 100.0;
                RelativeReactivePowerThreshold = newModel.RelativeReactivePowerThreshold * 100.0;
                RelativeVoltageThreshold = newModel.RelativeVoltageThreshold * 100.0;
                IsTransformationCoefficientApplied = newModel.IsTransformationCoefficientApplied;
            }
        }
    }
}
