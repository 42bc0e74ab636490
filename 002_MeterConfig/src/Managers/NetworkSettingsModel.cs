/*
 * Turns one meter network-state snapshot into an ordered list of title/value display rows. The
 * constructor copies readings from a NetworkStateModel into per-phase PhaseValues holders and
 * single-value DoubleCelllModel holders, then calls CreateCells to lay out rows for a single-phase
 * or three-phase meter. GetStringValues flattens those rows into title/value string pairs.
 * PhaseValues also offers normalization, per-phase division and scaling that build new instances,
 * with MathHelper.Divide supplying null-propagating division. NetworkParameterCell turns each
 * number into fixed-decimal text.
 */
using System.Collections.Generic;
using System.Linq;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using Meter_Config.Models.Journals.Shared;

namespace Meter_Config.Managers
{
    /// <summary>
    /// Holds one display holder per measured quantity. The second PhaseValues argument is the
    /// number of decimals its rows show: 4 for Amperage and the power holders, and 3 for Voltage,
    /// PowerCoefficient, InphaseAngles, Tan and InphaseVoltage.
    /// </summary>
    public class NetworkSettingsModel
    {
        /// <summary>
        /// Titles are looked up through AppTranslator once, when the model is constructed, and are
        /// stored as plain strings.
        /// </summary>
        public PhaseValues Voltage { get; set; }= new PhaseValues(AppTranslator.GetTranslatedString("Напряжение, В"),3);
        public PhaseValues Amperage { get; set; } = new PhaseValues(AppTranslator.GetTranslatedString("Ток, А"),4);
        public PhaseValues PowerCoefficient { get; set; } = new PhaseValues(AppTranslator.GetTranslatedString("Коэффициент мощности"),3);
        public PhaseValues InphaseAngles { get; set; } = new PhaseValues(AppTranslator.GetTranslatedString("Угол сдвига между током и напряжением"),3);
        public PhaseValues Tan { get; set; } = new PhaseValues(AppTranslator.GetTranslatedString("Тангенс фи"),3);
        public PhaseValues ActivePower { get; set; }= new PhaseValues(AppTranslator.GetTranslatedString("Активная мощность, кВт"),4);
        public PhaseValues MaxPower { get; set; }=new PhaseValues(AppTranslator.GetTranslatedString("Максимальная активная мощность, кВт"),4);
        public PhaseValues ReactivePower { get; set; }= new PhaseValues(AppTranslator.GetTranslatedString("Реактивная мощность, кВар"),4);
        public PhaseValues FullPower { get; set; } = new PhaseValues(AppTranslator.GetTranslatedString("Полная мощность, кВА"),4);
        /// <summary>
        /// Single-value readings use DoubleCelllModel, which keeps a title and one Value;
        /// CreateCells chooses their decimal count at each call site instead.
        /// </summary>
        public DoubleCelllModel Frequency { get; set; }=new DoubleCelllModel(AppTranslator.GetTranslatedString("Частота, Гц"));
        public DoubleCelllModel Temperature { get; set; } = new DoubleCelllModel(AppTranslator.GetTranslatedString("Температура, С"));
        public DoubleCelllModel UaUbAngle { get; set; } = new DoubleCelllModel(AppTranslator.GetTranslatedString("Угол между фазами А и В"));
        public DoubleCelllModel UaUcAngle { get; set; } = new DoubleCelllModel(AppTranslator.GetTranslatedString("Угол между фазами А и С"));
        public DoubleCelllModel ZeroWireAmperage { get; set; } = new DoubleCelllModel(AppTranslator.GetTranslatedString("Ток нулевого провода, А"));
        public DoubleCelllModel DifferentialAmperage { get; set; } = new DoubleCelllModel(AppTranslator.GetTranslatedString("Ток дифференциальный, А"));
        public PhaseValues InphaseVoltage { get; set; } = new PhaseValues(AppTranslator.GetTranslatedString("Межфазное напряжение, В"),3);
        public DoubleCelllModel MiddlePower { get; set; } = new DoubleCelllModel(AppTranslator.GetTranslatedString("Средняя потребляемая активная мощность, кВт"));
        public bool   WithError { get; set; } =false;
        /// <summary>
        /// Copies readings from the snapshot, then builds Cells. Each cell stores formatted text,
        /// so Cells must be built after every value is copied and rebuilt if values change later.
        /// When IsOk is false it returns at once, so every holder keeps its empty state and Cells
        /// stays unassigned.
        /// </summary>
        public NetworkSettingsModel(NetworkStateModel value, bool isSinglePhase)
        {
            if (!value.IsOk)
                return;
            // When ParametersProfile is null, a four-element zero array is used instead; it takes
            // the longer-than-three branch of UpdateValues and sets all three phases and Summ to
            // 0.
            Amperage.UpdateValues(value.ParametersProfile?.Amperage ?? new double?[]{0.0, 0.0, 0.0, 0.0});
            Voltage.UpdateValues(value.ParametersProfile?.Voltage ?? new double?[] { 0.0, 0.0, 0.0, 0.0 });
            ActivePower.UpdateValues(value.ParametersProfile?.ActivePower ?? new double?[] { 0.0, 0.0, 0.0, 0.0 });
            // MaxPower, InphaseAngles and Tan arrays are passed as they come; a null array makes
            // UpdateValues set the phases and Summ to 0.
            MaxPower.UpdateValues(value.MaxPower);
            MiddlePower.Value = value.MiddlePower;
            ReactivePower.UpdateValues(value.ParametersProfile?.ReactivePower ?? new double?[] { 0.0, 0.0, 0.0, 0.0 });
            FullPower.UpdateValues(value.ParametersProfile?.FullPower ?? new double?[] { 0.0, 0.0, 0.0, 0.0 });
            PowerCoefficient.UpdateValues(value.ParametersProfile?.PowerCoefficient ?? new double?[] { 0.0, 0.0, 0.0, 0.0 });
            InphaseVoltage.UpdateValues(value.ParametersProfile?.InphaseVoltage ?? new double?[] { 0.0, 0.0, 0.0, 0.0 });
            // Single-value readings from the profile fall back to 0 when the profile is missing.
            Frequency.Value = value.ParametersProfile?.Frequency ?? 0;
            Temperature.Value = value.Temperature;

            UaUbAngle.Value = value.ParametersProfile?.UaUbAngle ?? 0;
            UaUcAngle.Value = value.ParametersProfile?.UaUcAngle ?? 0;
            DifferentialAmperage.Value = value.ParametersProfile?.DifferentialCurrent ?? 0;
            ZeroWireAmperage.Value = value.ParametersProfile?.ZeroWireAmperage ?? 0;
            InphaseAngles.UpdateValues(value.InphaseAngles);
            Tan.UpdateValues(value.Tan);
            Cells = CreateCells(isSinglePhase);
        }

        /// <summary>
        /// Returns one two-element array per cell, title then value, in the same order as Cells;
        /// section header rows yield their title with an empty value.
        /// </summary>
        public string[][] GetStringValues()
        {
            return Cells.Select(cell => new[] { cell.Title, cell.Value }).ToArray();
        }

      

        /// <summary>
        /// Display rows in screen order, assigned by either constructor through CreateCells.
        /// </summary>
        public List<NetworkParameterCell> Cells { get; set; }

        /// <summary>
        /// Builds rows in a fixed order. Each section starts with a colored header row with an
        /// empty value, followed by data rows formatted with their holder's decimal count. Rows
        /// hold text, so the result reflects values as they are at the moment of the call.
        /// </summary>
        public List<NetworkParameterCell> CreateCells(bool isSinglePhase)
        {
            var list =new List<NetworkParameterCell>();
            // Single-phase layout shows only phase A readings. It is followed by an other section
            // with zero-wire current, differential current, frequency and temperature at three
            // decimals. No sums, mean power, phase angles or line voltages appear here.
            if (isSinglePhase)
            {
                list.Add(new NetworkParameterCell(AppTranslator.GetTranslatedString("Фаза А"), "","#FFCC33"));
                list.Add(new NetworkParameterCell(Amperage.Title, Amperage.PhaseA, Amperage.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Voltage.Title, Voltage.PhaseA, Voltage.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ActivePower.Title, ActivePower.PhaseA, ActivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ReactivePower.Title, ReactivePower.PhaseA, ReactivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(FullPower.Title, FullPower.PhaseA, FullPower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(PowerCoefficient.Title, PowerCoefficient.PhaseA, PowerCoefficient.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Tan.Title, Tan.PhaseA, Tan.AfterPointVisibility));
                list.Add(new NetworkParameterCell(InphaseAngles.Title, InphaseAngles.PhaseA, InphaseAngles.AfterPointVisibility));
                list.Add(new NetworkParameterCell(MaxPower.Title, MaxPower.PhaseA, MaxPower.AfterPointVisibility));


                list.Add(new NetworkParameterCell(AppTranslator.GetTranslatedString("Другое"), "", "#919191"));
                list.Add(new NetworkParameterCell(ZeroWireAmperage.Title, ZeroWireAmperage.Value, 3));
                list.Add(new NetworkParameterCell(DifferentialAmperage.Title, DifferentialAmperage.Value, 3));
                list.Add(new NetworkParameterCell(Frequency.Title, Frequency.Value, 3));
                list.Add(new NetworkParameterCell(Temperature.Title, Temperature.Value, 3));
            }
            else
            {
                // Three-phase layout starts with a sum section built from each holder's Summ, plus
                // mean power at four decimals. Identical nine-row blocks for phases A, B and C
                // follow, then the other readings.
                list.Add(new NetworkParameterCell(AppTranslator.GetTranslatedString("Сумма фаз"), "", "#919191"));
                list.Add(new NetworkParameterCell(ActivePower.Title, ActivePower.Summ, ActivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ReactivePower.Title, ReactivePower.Summ, ReactivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(FullPower.Title, FullPower.Summ, FullPower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(PowerCoefficient.Title, PowerCoefficient.Summ, PowerCoefficient.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Tan.Title, Tan.Summ, Tan.AfterPointVisibility));
                list.Add(new NetworkParameterCell(MiddlePower.Title, MiddlePower.Value, 4));
                list.Add(new NetworkParameterCell(MaxPower.Title, MaxPower.Summ, MaxPower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(AppTranslator.GetTranslatedString("Фаза А"), "", "#FFCC33"));
                list.Add(new NetworkParameterCell(Amperage.Title, Amperage.PhaseA,Amperage.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Voltage.Title, Voltage.PhaseA,Voltage.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ActivePower.Title, ActivePower.PhaseA,ActivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ReactivePower.Title, ReactivePower.PhaseA,ReactivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(FullPower.Title, FullPower.PhaseA,FullPower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(PowerCoefficient.Title, PowerCoefficient.PhaseA,PowerCoefficient.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Tan.Title, Tan.PhaseA, Tan.AfterPointVisibility));
                list.Add(new NetworkParameterCell(InphaseAngles.Title, InphaseAngles.PhaseA,InphaseAngles.AfterPointVisibility));
                list.Add(new NetworkParameterCell(MaxPower.Title, MaxPower.PhaseA,MaxPower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(AppTranslator.GetTranslatedString("Фаза B"), "", "#39AC3D"));
                list.Add(new NetworkParameterCell(Amperage.Title, Amperage.PhaseB,Amperage.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Voltage.Title, Voltage.PhaseB,Voltage.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ActivePower.Title, ActivePower.PhaseB,ActivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ReactivePower.Title, ReactivePower.PhaseB,ReactivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(FullPower.Title, FullPower.PhaseB,FullPower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(PowerCoefficient.Title, PowerCoefficient.PhaseB,PowerCoefficient.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Tan.Title, Tan.PhaseB, Tan.AfterPointVisibility));
                list.Add(new NetworkParameterCell(InphaseAngles.Title, InphaseAngles.PhaseB,InphaseAngles.AfterPointVisibility));
                list.Add(new NetworkParameterCell(MaxPower.Title, MaxPower.PhaseB,MaxPower.AfterPointVisibility));

                list.Add(new NetworkParameterCell(AppTranslator.GetTranslatedString("Фаза C"), "", "#E63A20"));
                list.Add(new NetworkParameterCell(Amperage.Title, Amperage.PhaseC, Amperage.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Voltage.Title, Voltage.PhaseC, Voltage.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ActivePower.Title, ActivePower.PhaseC, ActivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(ReactivePower.Title, ReactivePower.PhaseC, ReactivePower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(FullPower.Title, FullPower.PhaseC, FullPower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(PowerCoefficient.Title, PowerCoefficient.PhaseC, PowerCoefficient.AfterPointVisibility));
                list.Add(new NetworkParameterCell(Tan.Title, Tan.PhaseC, Tan.AfterPointVisibility));
                list.Add(new NetworkParameterCell(InphaseAngles.Title, InphaseAngles.PhaseC, InphaseAngles.AfterPointVisibility));
                list.Add(new NetworkParameterCell(MaxPower.Title, MaxPower.PhaseC, MaxPower.AfterPointVisibility));
                list.Add(new NetworkParameterCell(AppTranslator.GetTranslatedString("Другое"), "", "#919191"));

               
                // This layout shows no zero-wire or differential current rows, unlike the
                // single-phase one.
                list.Add(new NetworkParameterCell(Frequency.Title, Frequency.Value, 3));
                list.Add(new NetworkParameterCell(Temperature.Title, Temperature.Value, 3));
                // These three titles are literal strings, not passed through AppTranslator, and
                // contain a line break. They read the PhaseA, PhaseB and PhaseC slots of
                // InphaseVoltage for AB, BC and AC.
                list.Add(new NetworkParameterCell("Межфазное\nнапряжение AB, В", InphaseVoltage.PhaseA, 3));
                list.Add(new NetworkParameterCell("Межфазное\nнапряжение BC, В", InphaseVoltage.PhaseB, 3));
                list.Add(new NetworkParameterCell("Межфазное\nнапряжение AC, В", InphaseVoltage.PhaseC, 3));
                list.Add(new NetworkParameterCell(UaUbAngle.Title, UaUbAngle.Value, 3));
                list.Add(new NetworkParameterCell(UaUcAngle.Title, UaUcAngle.Value, 3));
            }

            return list;
        }
        /// <summary>
        /// Builds the three-phase layout with nothing copied in, so every PhaseValues row shows "-"
        /// because its phases are null.
        /// </summary>
        public NetworkSettingsModel()
        {
            Cells = CreateCells(false);
        }
    }

    /// <summary>
    /// Holds three nullable phase readings plus a nullable sum. It also carries the title and
    /// decimal count shared by every row built from it.
    /// </summary>
    public class PhaseValues
    {
        public PhaseValues(string title, int afterPoint)
        {
            AfterPointVisibility = afterPoint;
            Title = title;
        }
        public string Title { get; set; }
        public double? PhaseA { get; set; }
        public double? PhaseB { get; set; }
        public double? PhaseC { get; set; }
        /// <summary>
        /// Total across phases, filled only when UpdateValues receives null or an array longer than
        /// three.
        /// </summary>
        public double? Summ { get; set; }
        public int AfterPointVisibility { get; set; }

        /// <summary>
        /// Picks slots by array length. Null zeroes all four slots, and one element sets PhaseA
        /// only. Three elements set the phases and leave Summ alone. Four or more set the phases
        /// and Summ from the first four, so {1, 2, 3, 6, 9} gives Summ 6. Any exception from
        /// indexing is swallowed, so slots assigned before it keep their new values and the rest
        /// keep their old ones.
        /// </summary>
        internal void UpdateValues(double?[] values)
        {
            try
            {
                if (values == null)
                {
                    PhaseA = 0;
                    PhaseB = 0;
                    PhaseC = 0;
                    Summ = 0;
                }
                else if (values.Length == 1)
                {
                    PhaseA = values[0];
                }
                else if (values.Length == 3 && values[1] == null && values[2] == null)
                {
                    PhaseA = values[0];
                    PhaseB = values[1];
                    PhaseC = values[2];
                    Summ = values[3];
                }
                else if (values.Length == 3)
                {
                    PhaseA = values[0];
                    PhaseB = values[1];
                    PhaseC = values[2];
                }
                else if (values.Length < 3)
                {
                    PhaseA = values[0];
                    PhaseB = values[1];
                    PhaseC = values[2];
                }
                else if (values.Length > 3)
                {
                    PhaseA = values[0];
                    PhaseB = values[1];
                    PhaseC = values[2];
                    Summ = values[3];
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds a new list on each access, always three entries in A, B, C order.
        /// </summary>
        public List<double?> PhasesArray => new List<double?> {PhaseA, PhaseB, PhaseC};
       
        /// <summary>
        /// Scales the phases so the largest becomes maxValue: phases 2, 4, 1 with maxValue 100 give
        /// 50, 100, 25. Max ignores nulls, and null phases stay null. If all phases are null, every
        /// result is null. Summ is not carried over.
        /// </summary>
        public PhaseValues GetNormalized(double maxValue)
        {
            var max = PhasesArray.Max();
            return new PhaseValues(Title,AfterPointVisibility)
            {
                PhaseA = (PhaseA/max) * maxValue,
                PhaseB = (PhaseB/max) * maxValue,
                PhaseC = (PhaseC/max) * maxValue
            };
        }

        /// <summary>
        /// Divides phase by phase through MathHelper.Divide, keeping the left operand's title and
        /// decimals, and leaves Summ null. For example, 6/3 gives 2, 5/0 gives 0, and a null on
        /// either side gives null.
        /// </summary>
        public static PhaseValues operator /(PhaseValues x, PhaseValues y)
        {
            return new PhaseValues(x.Title,x.AfterPointVisibility)
            {
                PhaseA = MathHelper.Divide(x.PhaseA,y.PhaseA),
                PhaseB = MathHelper.Divide(x.PhaseB, y.PhaseB),
                PhaseC = MathHelper.Divide(x.PhaseC, y.PhaseC)
            };
        }

        /// <summary>
        /// Multiplies each phase by y; null phases stay null through lifted arithmetic, and Summ is
        /// left null.
        /// </summary>
        public static PhaseValues operator *(PhaseValues x, double y)
        {
            return new PhaseValues(x.Title, x.AfterPointVisibility)
            {
                PhaseA = x.PhaseA * y,
                PhaseB = x.PhaseB * y,
                PhaseC = x.PhaseC * y
            };
        }

    }

    public static class MathHelper
    {
        /// <summary>
        /// Returns null if either operand is null. A zero divisor yields 0 rather than an infinity
        /// or NaN.
        /// </summary>
        public static double? Divide(double? x, double? y)
        {
            if (x.HasValue && y.HasValue)
            {
                var res = y.Value == 0 ? 0 : x / y;
                return res;
            }

            return null;
        }
    }
}
