/*
 * Holds the last-read tamper, cover, seal and magnetic states of a meter and turns them into four
 * title-value rows for a table. Each read of TableModel builds a fresh list in a fixed order: case
 * sensor, terminal cover sensor, electronic seals, magnetic field. A row's value is "-" whenever
 * its state has not been set.
 */
using Meter_Config.ViewModel;
using System;
using System.Collections.Generic;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net;
using Meter_Config.Properties;

namespace Meter_Config.Managers {
    public class CurrentMeterState {

        /// <summary>
        /// Static descriptions are translated once, when the class is first used, so a later
        /// language change does not reach them, while row titles are translated on every read.
        /// </summary>
        private static Dictionary<TamperSensorState, string> _tamperSensorStateDescription = new Dictionary<TamperSensorState, string>
        {
            { TamperSensorState.Closed, AppTranslator.GetTranslatedString("Закрыт") },
            { TamperSensorState.Opened, AppTranslator.GetTranslatedString("Вскрыт") },
        };
        private static Dictionary<MagneticState, string> _magneticStateDescription = new Dictionary<MagneticState, string>
        {
            { MagneticState.Fixed, AppTranslator.GetTranslatedString("Зафиксировано магнитное поле со значением более допустимого ") },
            { MagneticState.Now, AppTranslator.GetTranslatedString("Присутствует магнитное поле со значением более допустимого ")}
        };

        public static Dictionary<ElectronicSealsState, string> electronicSealsStateDescription = new Dictionary<ElectronicSealsState, string>
        {
            { ElectronicSealsState.Unknown, AppTranslator.GetTranslatedString("Не определено") },
            { ElectronicSealsState.Installed, AppTranslator.GetTranslatedString("Обжата") },
            { ElectronicSealsState.Hacked, AppTranslator.GetTranslatedString("Взломана") },
            { ElectronicSealsState.SubsequentAutopsies, AppTranslator.GetTranslatedString("Последующие вскрытия") }
        };
        /// <summary>
        /// Null means the state was not read; both sensor properties share the same open and closed
        /// descriptions.
        /// </summary>
        public TamperSensorState? TamperSensorStateValue { get; set; }
        public TamperSensorState? CoverSensorStateValue { get; set; }
        public MagneticState? MagneticStateValue { get; set; }
        /// <summary>
        /// Packed seal codes: the low two bits are the case seal, and the bits from the third
        /// upward are the terminal cover seal.
        /// </summary>
        public byte? SealsState { get; set; }

        public List<CellStringModel> TableModel {
            get {
                var model = new List<CellStringModel>();
                if (TamperSensorStateValue.HasValue && _tamperSensorStateDescription.ContainsKey(TamperSensorStateValue.Value))
                    model.Add(new CellStringModel { Title = AppTranslator.GetTranslatedString("Текущее состояние датчика вскрытия корпуса:"), Value = _tamperSensorStateDescription[TamperSensorStateValue.Value] });
                else
                    model.Add(new CellStringModel { Title = AppTranslator.GetTranslatedString("Текущее состояние датчика вскрытия корпуса:"), Value = "-" });

                if (CoverSensorStateValue.HasValue && _tamperSensorStateDescription.ContainsKey(CoverSensorStateValue.Value))
                    model.Add(new CellStringModel { Title = AppTranslator.GetTranslatedString("Текущее состояние датчика вскрытия крышки клеммников:"), Value = _tamperSensorStateDescription[CoverSensorStateValue.Value] });
                else
                    model.Add(new CellStringModel { Title = AppTranslator.GetTranslatedString("Текущее состояние датчика вскрытия крышки клеммников:"), Value = "-" });

                if (SealsState.HasValue)
                {
                    // Example: SealsState 9 (binary 1001) gives case code 9 & 3 = 1 and cover code
                    // 9 >> 2 = 2. The cover code keeps every bit above the low two, so
                    // electronicSealsStateDescription must have an entry for it or the lookup
                    // throws KeyNotFoundException.
                    ElectronicSealsState caseSealState = (ElectronicSealsState)(byte)((SealsState.Value) & 0b0000_0011);
                    ElectronicSealsState coverSealState = (ElectronicSealsState)(byte)((SealsState.Value) >> 2);
                    model.Add(new CellStringModel { 
                        Title = AppTranslator.GetTranslatedString("Зафиксированное состояние событий электронных пломб:"),
                        Value = AppTranslator.GetTranslatedString("Пломба корпуса:") + " " + electronicSealsStateDescription[caseSealState] + 
                        ", Пломба клеммников: " + electronicSealsStateDescription[coverSealState]
                    });
                }
                else
                    model.Add(new CellStringModel { Title = AppTranslator.GetTranslatedString("Зафиксированное состояние событий электронных пломб:"), Value = "-" });

                if (MagneticStateValue.HasValue)
                {
                    string value = "";
                    // Every MagneticState member set in the value adds its text, and each
                    // description ends in a space so joined texts stay apart. If none is set, the
                    // row shows an empty string rather than "-", and a member missing from
                    // _magneticStateDescription would throw.
                    foreach (MagneticState comboboxValue in Enum.GetValues(typeof(MagneticState)))
					{
                        if (MagneticStateValue.Value.HasFlag(comboboxValue))
						{
                            value += _magneticStateDescription[comboboxValue];
						}
					}
                    model.Add(new CellStringModel { Title = AppTranslator.GetTranslatedString("Текущее состояние датчика магнитного поля:"), Value = value});
                }
                else
                    model.Add(new CellStringModel { Title = AppTranslator.GetTranslatedString("Текущее состояние датчика магнитного поля:"), Value = "-" });

                return model;
            }
        }
    }
}
