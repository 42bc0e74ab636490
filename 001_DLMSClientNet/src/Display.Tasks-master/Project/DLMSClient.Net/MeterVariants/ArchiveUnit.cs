/*
 * Models one chart series of meter archive data: a chart type, a display title, a group number, a
 * colour and time-stamped records whose fractional values are rescaled when the unit is built. A
 * table of OBIS code strings and matching display titles drives two factory paths.
 * CreateArchiveUnit(string, ...) picks the presentation settings and scaling for each known code.
 * CreateArchiveUnit(CsvArchiveUnit) first maps a title back to its code through ObisForTitle and
 * then takes the same path. The GetDefaultFor... methods build fresh lists of empty units for
 * hour, day, month, year and current views, and CreateNormalizedCopy rebuilds a unit from cloned
 * records; the switch and the dictionary must list the same pairs or the title path returns null.
 */
using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Holds one series in a form that does not change after construction: every property is
    /// get-only and Records is a new array of new ArchiveRecord objects, so later edits to the
    /// array passed in do not reach the unit. Instances come either from the OBIS switch below or
    /// from CreateNormalizedCopy; outside callers can also use the public constructor directly.
    /// </summary>
    public class ArchiveUnit
    {
        #region OBIS
        /// <summary>
        /// OBIS logical names as dotted strings. They serve both as case labels in the switch of
        /// CreateArchiveUnit(string, ...) and as values in ObisForTitle. They must stay const,
        /// because a switch case label needs a compile-time constant. An incoming code is matched
        /// only by exact string equality, so a code with different spacing or leading zeros falls
        /// through to the default branch and yields null.
        /// </summary>
        private const string APlusObis = "1.0.1.29.0.255"; //A+
        private const string AMinusObis = "1.0.2.29.0.255"; //A-
        private const string RPlusObis = "1.0.3.29.0.255";//R+
        private const string RMinusObis = "1.0.4.29.0.255";//R-
        private const string UaObis = "1.0.32.27.0.255";//Ua
        private const string UbObis = "1.0.52.27.0.255";//Ub
        private const string UcObis = "1.0.72.27.0.255";//Uc
        private const string UObis = "1.0.32.7.0.255";//U
        private const string APlusMaxPowerObis = "1.0.1.53.0.255";//A+
        private const string AMinusMaxPowerObis = "1.0.2.53.0.255";//A-
        private const string RPlusMaxPowerObis = "1.0.3.53.0.255";//R+
        private const string RMinusMaxPowerObis = "1.0.4.53.0.255";//R-
        private const string TemperatureObis = "0.0.96.9.0.255";//Температура

        /// <summary>
        /// The eight codes in each tariff block differ only in the fifth group, which runs 1 to 8
        /// in step with the T1..T8 titles below. Keep that correspondence when adding or editing a
        /// tariff, since the switch pairs each code with the title of the same index.
        /// </summary>
        private const string EnergyImportTariffOne = "1.0.1.8.1.255";
        private const string EnergyImportTariffTwo = "1.0.1.8.2.255";
        private const string EnergyImportTariffThree = "1.0.1.8.3.255";
        private const string EnergyImportTariffFour = "1.0.1.8.4.255";
        private const string EnergyImportTariffFive = "1.0.1.8.5.255";
        private const string EnergyImportTariffSix = "1.0.1.8.6.255";
        private const string EnergyImportTariffSeven = "1.0.1.8.7.255";
        private const string EnergyImportTariffEight = "1.0.1.8.8.255";

        private const string ReactiveEnergyImportTariffOne = "1.0.3.8.1.255";
        private const string ReactiveEnergyImportTariffTwo = "1.0.3.8.2.255";
        private const string ReactiveEnergyImportTariffThree = "1.0.3.8.3.255";
        private const string ReactiveEnergyImportTariffFour = "1.0.3.8.4.255";
        private const string ReactiveEnergyImportTariffFive = "1.0.3.8.5.255";
        private const string ReactiveEnergyImportTariffSix = "1.0.3.8.6.255";
        private const string ReactiveEnergyImportTariffSeven = "1.0.3.8.7.255";
        private const string ReactiveEnergyImportTariffEight = "1.0.3.8.8.255";

        private const string EnergyExportTariffOne = "1.0.2.8.1.255";
        private const string EnergyExportTariffTwo = "1.0.2.8.2.255";
        private const string EnergyExportTariffThree = "1.0.2.8.3.255";
        private const string EnergyExportTariffFour = "1.0.2.8.4.255";
        private const string EnergyExportTariffFive = "1.0.2.8.5.255";
        private const string EnergyExportTariffSix = "1.0.2.8.6.255";
        private const string EnergyExportTariffSeven = "1.0.2.8.7.255";
        private const string EnergyExportTariffEight = "1.0.2.8.8.255";

        private const string ReactiveEnergyExportTariffOne = "1.0.4.8.1.255";
        private const string ReactiveEnergyExportTariffTwo = "1.0.4.8.2.255";
        private const string ReactiveEnergyExportTariffThree = "1.0.4.8.3.255";
        private const string ReactiveEnergyExportTariffFour = "1.0.4.8.4.255";
        private const string ReactiveEnergyExportTariffFive = "1.0.4.8.5.255";
        private const string ReactiveEnergyExportTariffSix = "1.0.4.8.6.255";
        private const string ReactiveEnergyExportTariffSeven = "1.0.4.8.7.255";
        private const string ReactiveEnergyExportTariffEight = "1.0.4.8.8.255";

        /// <summary>
        /// Totals use 0 in the fifth group where the tariff blocks use 1 to 8. They pair with the Σ
        /// titles and are listed first in every GetDefaultFor... list.
        /// </summary>
        private const string ActiveEnergyImport = "1.0.1.8.0.255";
        private const string ActiveEnergyExport = "1.0.2.8.0.255";
        private const string ReactiveEnergyImport = "1.0.3.8.0.255";
        private const string ReactiveEnergyExport = "1.0.4.8.0.255";
        #endregion

        #region Title
        /// <summary>
        /// Titles are used both as the Title shown for a unit and as the keys of ObisForTitle. A
        /// title coming from a CsvArchiveUnit is found only by exact, case-sensitive ordinal
        /// comparison, including the unit text in brackets, the bullet character and every space.
        /// </summary>
        private const string EnergyImportTariffOneTitle = "A+(T1) (кВт•ч)";
        private const string EnergyImportTariffTwoTitle = "A+(T2) (кВт•ч)";
        private const string EnergyImportTariffThreeTitle = "A+(T3) (кВт•ч)";
        private const string EnergyImportTariffFourTitle = "A+(T4) (кВт•ч)";
        private const string EnergyImportTariffFiveTitle = "A+(T5) (кВт•ч)";
        private const string EnergyImportTariffSixTitle = "A+(T6) (кВт•ч)";
        private const string EnergyImportTariffSevenTitle = "A+(T7) (кВт•ч)";
        private const string EnergyImportTariffEightTitle = "A+(T8) (кВт•ч)";

        private const string ReactiveEnergyImportTariffOneTitle = "R+(T1) (кВар•ч)";
        private const string ReactiveEnergyImportTariffTwoTitle = "R+(T2) (кВар•ч)";
        private const string ReactiveEnergyImportTariffThreeTitle = "R+(T3) (кВар•ч)";
        private const string ReactiveEnergyImportTariffFourTitle = "R+(T4) (кВар•ч)";
        private const string ReactiveEnergyImportTariffFiveTitle = "R+(T5) (кВар•ч)";
        private const string ReactiveEnergyImportTariffSixTitle = "R+(T6) (кВар•ч)";
        private const string ReactiveEnergyImportTariffSevenTitle = "R+(T7) (кВар•ч)";
        private const string ReactiveEnergyImportTariffEightTitle = "R+(T8) (кВар•ч)";

        private const string EnergyExportTariffOneTitle = "A-(T1) (кВт•ч)";
        private const string EnergyExportTariffTwoTitle = "A-(T2) (кВт•ч)";
        private const string EnergyExportTariffThreeTitle = "A-(T3) (кВт•ч)";
        private const string EnergyExportTariffFourTitle = "A-(T4) (кВт•ч)";
        private const string EnergyExportTariffFiveTitle = "A-(T5) (кВт•ч)";
        private const string EnergyExportTariffSixTitle = "A-(T6) (кВт•ч)";
        private const string EnergyExportTariffSevenTitle = "A-(T7) (кВт•ч)";
        private const string EnergyExportTariffEightTitle = "A-(T8) (кВт•ч)";

        private const string ReactiveEnergyExportTariffOneTitle = "R-(T1) (кВар•ч)";
        private const string ReactiveEnergyExportTariffTwoTitle = "R-(T2) (кВар•ч)";
        private const string ReactiveEnergyExportTariffThreeTitle = "R-(T3) (кВар•ч)";
        private const string ReactiveEnergyExportTariffFourTitle = "R-(T4) (кВар•ч)";
        private const string ReactiveEnergyExportTariffFiveTitle = "R-(T5) (кВар•ч)";
        private const string ReactiveEnergyExportTariffSixTitle = "R-(T6) (кВар•ч)";
        private const string ReactiveEnergyExportTariffSevenTitle = "R-(T7) (кВар•ч)";
        private const string ReactiveEnergyExportTariffEightTitle = "R-(T8) (кВар•ч)";

        private const string ActiveEnergyImportTitle = "ΣA+ (кВт•ч)";
        private const string ActiveEnergyExportTitle = "ΣA- (кВт•ч)";
        /// <summary>
        /// Unlike its three siblings, this title has a space before the bullet. A CsvArchiveUnit
        /// title must carry exactly the same characters to be matched to ReactiveEnergyImport;
        /// without that space the lookup in CreateArchiveUnit(CsvArchiveUnit) returns null.
        /// </summary>
        private const string ReactiveEnergyImportTitle = "ΣR+ (кВар •ч)";
        private const string ReactiveEnergyExportTitle = "ΣR- (кВар•ч)";

        /// <summary>
        /// Titles for the plain per-quantity, temperature, voltage and maximum-power series. These
        /// pair with the codes in the first OBIS block, not with the tariff or total codes.
        /// </summary>
        private const string APlusTitle = "A+ (кВт•ч)";
        private const string AMinusTitle = "A- (кВт•ч)";
        private const string RPlusTitle = "R+ (кВар•ч)";
        private const string RMinusTitle = "R- (кВар•ч)";
        private const string TemperatureTitle = "T (℃)";
        private const string UTitle = "U (В)";
        private const string UaTitle = "Ua (В)";
        private const string UbTitle = "Ub (В)";
        private const string UcTitle = "Uc (В)";
        private const string APlusMaxPowerTitle = "P+ (кВт)";
        private const string AMinusMaxPowerTitle = "P- (кВт)";
        private const string RPlusMaxPowerTitle = "Q+ (кВар)";
        private const string RMinusMaxPowerTitle = "Q- (кВар)";
        #endregion

        /// <summary>
        /// Reverse lookup from display title to OBIS code, used only by
        /// CreateArchiveUnit(CsvArchiveUnit). Every value here also has a case in the OBIS switch,
        /// and each case returns the title that is this entry's key, so a title round-trips back to
        /// itself. Keys must be unique: a duplicate title makes the collection initializer throw
        /// when the type is first used, and every static member of ArchiveUnit then fails.
        /// </summary>
        private static readonly Dictionary<string, string> ObisForTitle = new Dictionary<string, string>
        {
            { APlusTitle, APlusObis },
            { AMinusTitle, AMinusObis },
            { RPlusTitle, RPlusObis },
            { RMinusTitle, RMinusObis},
            { TemperatureTitle, TemperatureObis },
            { UaTitle, UaObis },
            { UbTitle, UbObis },
            { UcTitle, UcObis },
            { APlusMaxPowerTitle, APlusMaxPowerObis },
            { AMinusMaxPowerTitle, AMinusMaxPowerObis },
            { RPlusMaxPowerTitle, RPlusMaxPowerObis },
            { RMinusMaxPowerTitle, RMinusMaxPowerObis },
            { UTitle, UObis },
            { EnergyImportTariffOneTitle, EnergyImportTariffOne },
            { EnergyImportTariffTwoTitle, EnergyImportTariffTwo },
            { EnergyImportTariffThreeTitle, EnergyImportTariffThree },
            { EnergyImportTariffFourTitle, EnergyImportTariffFour },
            { EnergyImportTariffFiveTitle, EnergyImportTariffFive },
            { EnergyImportTariffSixTitle, EnergyImportTariffSix },
            { EnergyImportTariffSevenTitle, EnergyImportTariffSeven },
            { EnergyImportTariffEightTitle, EnergyImportTariffEight },
            { ReactiveEnergyImportTariffOneTitle, ReactiveEnergyImportTariffOne },
            { ReactiveEnergyImportTariffTwoTitle, ReactiveEnergyImportTariffTwo },
            { ReactiveEnergyImportTariffThreeTitle, ReactiveEnergyImportTariffThree },
            { ReactiveEnergyImportTariffFourTitle, ReactiveEnergyImportTariffFour },
            { ReactiveEnergyImportTariffFiveTitle, ReactiveEnergyImportTariffFive },
            { ReactiveEnergyImportTariffSixTitle, ReactiveEnergyImportTariffSix },
            { ReactiveEnergyImportTariffSevenTitle, ReactiveEnergyImportTariffSeven },
            { ReactiveEnergyImportTariffEightTitle, ReactiveEnergyImportTariffEight },
            { EnergyExportTariffOneTitle, EnergyExportTariffOne },
            { EnergyExportTariffTwoTitle, EnergyExportTariffTwo },
            { EnergyExportTariffThreeTitle, EnergyExportTariffThree },
            { EnergyExportTariffFourTitle, EnergyExportTariffFour },
            { EnergyExportTariffFiveTitle, EnergyExportTariffFive },
            { EnergyExportTariffSixTitle, EnergyExportTariffSix },
            { EnergyExportTariffSevenTitle, EnergyExportTariffSeven },
            { EnergyExportTariffEightTitle, EnergyExportTariffEight },
            { ReactiveEnergyExportTariffOneTitle, ReactiveEnergyExportTariffOne },
            { ReactiveEnergyExportTariffTwoTitle, ReactiveEnergyExportTariffTwo },
            { ReactiveEnergyExportTariffThreeTitle, ReactiveEnergyExportTariffThree },
            { ReactiveEnergyExportTariffFourTitle, ReactiveEnergyExportTariffFour },
            { ReactiveEnergyExportTariffFiveTitle, ReactiveEnergyExportTariffFive },
            { ReactiveEnergyExportTariffSixTitle, ReactiveEnergyExportTariffSix },
            { ReactiveEnergyExportTariffSevenTitle, ReactiveEnergyExportTariffSeven },
            { ReactiveEnergyExportTariffEightTitle, ReactiveEnergyExportTariffEight },
            { ActiveEnergyImportTitle, ActiveEnergyImport },
            { ActiveEnergyExportTitle, ActiveEnergyExport },
            { ReactiveEnergyImportTitle, ReactiveEnergyImport },
            { ReactiveEnergyExportTitle, ReactiveEnergyExport },
            { KpmMaxDurationHighZoneTitle, KpmMaxDurationHighZoneObis },
            { KpmMaxDurationLowZoneTitle, KpmMaxDurationLowZoneObis },
            { KpmMaxHighZoneTitle, KpmMaxHighZoneObis },
            { KpmMaxLowZoneTitle, KpmMaxLowZoneObis }
        };

        /// <summary>
        /// These constants are declared after the dictionary that uses them. That is safe only
        /// because they are const and are substituted at compile time. If they were turned into
        /// static readonly fields, they would still be null when the initializer above runs, and
        /// the dictionary Add would throw.
        /// </summary>
        private const string KpmMaxDurationHighZoneObis = "1.1.131.44.0.255";
        private const string KpmMaxDurationHighZoneTitle = "Длительность превышения КРМ в зоне суток высокого потребления (с)";
        private const string KpmMaxDurationLowZoneObis = "1.2.131.43.0.255";
        private const string KpmMaxDurationLowZoneTitle = "Длительность превышения КРМ в зоне суток низкого потребления (с)";
        private const string KpmMaxLowZoneObis = "1.2.131.38.0.255";
        private const string KpmMaxLowZoneTitle = "Максимальное значение КРМ в зоне суток низкого потребления";
        private const string KpmMaxHighZoneObis = "1.1.131.38.0.255";
        private const string KpmMaxHighZoneTitle = "Максимальное значение КРМ в зоне суток высокого потребления";


        /// <summary>
        /// Chosen per code in the switch. Column is used for the plain A/R quantities, import
        /// tariffs and totals, Line for temperature and voltages, and None for the rest.
        /// </summary>
        public ArchiveChartType ChartType { get; }
        public string Title { get; }
        /// <summary>
        /// Group numbers assigned by the switch: 0 maximum power, 1 plain A/R quantities, 2
        /// temperature, 3 voltages, 4 tariffs, totals and the Kpm series.
        /// </summary>
        public int Group { get; }
        /// <summary>
        /// Colour as a hex string with a leading #. All export and reactive tariffs share
        /// "#FFFFFF", and the maximum-power and Kpm series share "#cdcccd".
        /// </summary>
        public string Color { get; }
        public ArchiveRecord[] Records { get; }

        /// <summary>
        /// mult is added to each record's Offset, and accuracy replaces whatever accuracy the
        /// incoming value had. Only Integer and Offset are read from each source value. A null
        /// records array makes the LINQ Select throw ArgumentNullException, and an empty array
        /// gives an empty Records.
        /// </summary>
        public ArchiveUnit(ArchiveChartType chartType, string title, ArchiveRecord[] records, int groupId, string color,
            int mult, int accuracy, bool fromFile)
        {
            // When fromFile is true the given mult is dropped, so a record's Offset is carried
            // over unchanged. For A+, where the switch passes -3, a record with Offset 0 becomes
            // -3 on the non-file path. Through a file or copy path it stays 0, so the shift is
            // never applied a second time to values that already carry it.
            if (fromFile)
                mult = 0;
            Group = groupId;
            ChartType = chartType;
            Title = title;
            // A new ArchiveRecord and a new FractionalNumber are built for every record, with Time
            // copied over. Example: A+ with fromFile false, a source value with Integer 12345 and
            // Offset 2 becomes Integer 12345, Offset 2 + (-3) = -1, accuracy 6.
            Records = records.Select(rec => new ArchiveRecord(rec.Time, new FractionalNumber(rec.Value.Integer, rec.Value.Offset + mult, accuracy))).ToArray();
            Color = color;
        }

        /// <summary>
        /// Builds a new unit from the same chart type, title, group and colour, with each record
        /// passed through ArchiveRecord.Clone using the same maxValue and additionalValue. The
        /// original unit and its Records array are left untouched.
        /// </summary>
        public ArchiveUnit CreateNormalizedCopy(FractionalNumber maxValue, double additionalValue)
        {
            var records = Records.Select(record => record.Clone(maxValue, additionalValue)).ToArray();
            // With mult 0 and fromFile true, the offsets produced by Clone pass through unchanged.
            // Accuracy is always forced to 3, whatever the source series used: 6 for A+ and 1 for
            // a voltage both become 3 in the copy.
            return new ArchiveUnit(ChartType, Title, records, Group, Color, 0, 3, true);
        }

        /// <summary>
        /// Turns a unit read as a CsvArchiveUnit into a fully configured ArchiveUnit by mapping its
        /// title to an OBIS code and reusing the switch. Because fromFile is true, the record
        /// offsets are kept as they were read. A null unit.Title makes the dictionary lookup throw
        /// ArgumentNullException rather than return null.
        /// </summary>
        public static ArchiveUnit CreateArchiveUnit(CsvArchiveUnit unit)
        {
            // Returns null for any title not in ObisForTitle. Callers that pass a list of
            // CsvArchiveUnits through here must expect null entries for unrecognised columns.
            if (!ObisForTitle.ContainsKey(unit.Title)) return null;

            // Past the check this never returns null, because every dictionary value has a switch
            // case. The resulting Title equals unit.Title, while chart type, group, colour and
            // accuracy come from the switch. The CSV side only supplies the title and the records.
            return CreateArchiveUnit(ObisForTitle[unit.Title], unit.Records, true);
        }

        /// <summary>
        /// Returns a new list of 36 units with no records, in this order: the 4 totals, then 8
        /// active import tariffs, 8 active export tariffs, 8 reactive export tariffs and 8 reactive
        /// import tariffs. Every code passed here has a switch case, so no entry is null.
        /// Maximum-power, voltage, temperature and Kpm series are not included.
        /// </summary>
        public static List<ArchiveUnit> GetDefaultForHour()
        {
            var result = new List<ArchiveUnit>();
            // fromFile true together with an empty records array means no scaling is applied at
            // all. These units carry only the presentation settings until records are supplied
            // through another instance.
            result.Add(CreateArchiveUnit(ActiveEnergyImport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ActiveEnergyExport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffEight, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffEight, new ArchiveRecord[0], true));
            // The reactive export tariffs come before the reactive import tariffs here, which is
            // the reverse of the order used for the active tariffs above.
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffEight, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffEight, new ArchiveRecord[0], true));
            return result;
        }

        /// <summary>
        /// Builds the same 36 units in the same order as GetDefaultForHour. Each call returns its
        /// own list and its own unit objects, so changing one list does not affect another.
        /// </summary>
        public static List<ArchiveUnit> GetDefaultForDay()
        {
            var result = new List<ArchiveUnit>();
            result.Add(CreateArchiveUnit(ActiveEnergyImport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ActiveEnergyExport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffEight, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffEight, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffEight, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffEight, new ArchiveRecord[0], true));
            return result;
        }

        /// <summary>
        /// Also identical in content and order to GetDefaultForHour, and a new list on every call.
        /// </summary>
        public static List<ArchiveUnit> GetDefaultForMonth()
        {
            var result = new List<ArchiveUnit>();
            result.Add(CreateArchiveUnit(ActiveEnergyImport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ActiveEnergyExport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffEight, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyExportTariffEight, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExportTariffEight, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImportTariffEight, new ArchiveRecord[0], true));
            return result;
        }

        /// <summary>
        /// Returns a shorter list of 12 units: the 4 totals followed by the 8 active import tariffs
        /// only. No export or reactive tariff series are included for this view.
        /// </summary>
        public static List<ArchiveUnit> GetDefaultForYear()
        {
            var result = new List<ArchiveUnit>();
            result.Add(CreateArchiveUnit(ActiveEnergyImport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ActiveEnergyExport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyImport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(ReactiveEnergyExport, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffOne, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffTwo, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffThree, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffFour, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffFive, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffSix, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffSeven, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(EnergyImportTariffEight, new ArchiveRecord[0], true));
            return result;
        }

        /// <summary>
        /// Returns 8 empty units: the four plain A/R quantities, temperature, and the three phase
        /// voltages. U and the four maximum-power codes have switch cases but are left out of this
        /// list.
        /// </summary>
        public static List<ArchiveUnit> GetDefaultForCurrent()
        {
            var result = new List<ArchiveUnit>();
            result.Add(CreateArchiveUnit(APlusObis, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(AMinusObis, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(RPlusObis, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(RMinusObis, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(TemperatureObis, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(UaObis, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(UbObis, new ArchiveRecord[0], true));
            result.Add(CreateArchiveUnit(UcObis, new ArchiveRecord[0], true));
            return result;
        }

        /// <summary>
        /// Maps an OBIS code to a configured unit. Each case fixes the chart type, title, group,
        /// colour, scaling shift (mult) and accuracy, and the caller supplies the records and the
        /// fromFile flag. A code not listed, including null, reaches the default branch and returns
        /// null, so callers must check the result.
        /// </summary>
        public static ArchiveUnit CreateArchiveUnit(string obis, ArchiveRecord[] records, bool fromFile)
        {
            // The string switch uses ordinal equality. A null obis matches no case and falls to
            // default rather than throwing.
            switch (obis)
            {
                case APlusObis:
                    {
                        // The plain energy quantities use mult -3 and accuracy 6. On a non-file
                        // path each record's Offset is lowered by 3, e.g. Offset 0 becomes -3.
                        return new ArchiveUnit(ArchiveChartType.Column, APlusTitle, records, 1, "#ef524f", -3, 6, fromFile);
                    }
                case UObis:
                    {
                        // U shares group 3 and colour "#26a69a" with Ua below, so the two are
                        // styled the same wherever group or colour decides the appearance.
                        return new ArchiveUnit(ArchiveChartType.Line, UTitle, records, 3, "#26a69a", 0, 1, fromFile);
                    }
                case AMinusObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, AMinusTitle, records, 1, "#bb68c9", -3, 6, fromFile);
                    }
                case RPlusObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, RPlusTitle, records, 1, "#7a87cc", -3, 6, fromFile);
                    }
                case RMinusObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, RMinusTitle, records, 1, "#64b6f6", -3, 6, fromFile);
                    }
                case TemperatureObis:
                    {
                        // Temperature gets no offset shift and accuracy 0, unlike the energy
                        // series.
                        return new ArchiveUnit(ArchiveChartType.Line, TemperatureTitle, records, 2, "#ffab91", 0, 0, fromFile);
                    }
                case UaObis:
                    {
                        // The three phase voltages use mult 0 and accuracy 1 and differ only in
                        // title and colour.
                        return new ArchiveUnit(ArchiveChartType.Line, UaTitle, records, 3, "#26a69a", 0, 1, fromFile);
                    }
                case UbObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.Line, UbTitle, records, 3, "#66bb6a", 0, 1, fromFile);
                    }
                case UcObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.Line, UcTitle, records, 3, "#bcaaa4", 0, 1, fromFile);
                    }
                case APlusMaxPowerObis:
                    {
                        // Maximum-power series use ChartType None, group 0 and one shared grey
                        // colour, but keep the same -3 shift and accuracy 6 as the energy series.
                        return new ArchiveUnit(ArchiveChartType.None, APlusMaxPowerTitle, records, 0, "#cdcccd", -3, 6, fromFile);
                    }
                case AMinusMaxPowerObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, AMinusMaxPowerTitle, records, 0, "#cdcccd", -3, 6, fromFile);
                    }
                case RPlusMaxPowerObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, RPlusMaxPowerTitle, records, 0, "#cdcccd", -3, 6, fromFile);

                    }
                case RMinusMaxPowerObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, RMinusMaxPowerTitle, records, 0, "#cdcccd", -3, 6, fromFile);

                    }
                case EnergyImportTariffOne:
                    {
                        // The active import tariffs are the only tariff series with ChartType
                        // Column, and each has its own colour. They share group 4 with the totals
                        // and the other tariffs.
                        return new ArchiveUnit(ArchiveChartType.Column, EnergyImportTariffOneTitle, records, 4, "#63b6f8", -3, 6, fromFile);
                    }
                case EnergyImportTariffTwo:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, EnergyImportTariffTwoTitle, records, 4, "#27a597", -3, 6, fromFile);
                    }
                case EnergyImportTariffThree:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, EnergyImportTariffThreeTitle, records, 4, "#63bd66", -3, 6, fromFile);
                    }
                case EnergyImportTariffFour:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, EnergyImportTariffFourTitle, records, 4, "#c5e0ad", -3, 6, fromFile);
                    }
                case EnergyImportTariffFive:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, EnergyImportTariffFiveTitle, records, 4, "#fedb89", -3, 6, fromFile);
                    }
                case EnergyImportTariffSix:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, EnergyImportTariffSixTitle, records, 4, "#faad93", -3, 6, fromFile);
                    }
                case EnergyImportTariffSeven:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, EnergyImportTariffSevenTitle, records, 4, "#bbada4", -3, 6, fromFile);
                    }

                case EnergyImportTariffEight:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, EnergyImportTariffEightTitle, records, 4, "#b3bec4", -3, 6, fromFile);
                    }
                case EnergyExportTariffOne:
                    {
                        // The active export tariffs use ChartType None and a white colour, with
                        // the same -3 shift and accuracy 6 as the import tariffs.
                        return new ArchiveUnit(ArchiveChartType.None, EnergyExportTariffOneTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case EnergyExportTariffTwo:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, EnergyExportTariffTwoTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case EnergyExportTariffThree:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, EnergyExportTariffThreeTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case EnergyExportTariffFour:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, EnergyExportTariffFourTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case EnergyExportTariffFive:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, EnergyExportTariffFiveTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case EnergyExportTariffSix:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, EnergyExportTariffSixTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case EnergyExportTariffSeven:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, EnergyExportTariffSevenTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case EnergyExportTariffEight:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, EnergyExportTariffEightTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyExportTariffOne:
                    {
                        // The reactive export tariffs are configured the same way as the active
                        // export tariffs; only the titles differ.
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyExportTariffOneTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyExportTariffTwo:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyExportTariffTwoTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyExportTariffThree:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyExportTariffThreeTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyExportTariffFour:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyExportTariffFourTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyExportTariffFive:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyExportTariffFiveTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyExportTariffSix:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyExportTariffSixTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyExportTariffSeven:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyExportTariffSevenTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyExportTariffEight:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyExportTariffEightTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyImportTariffOne:
                    {
                        // The reactive import tariffs follow the same None, white, group 4
                        // settings, even though the active import tariffs above are charted as
                        // columns.
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyImportTariffOneTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyImportTariffTwo:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyImportTariffTwoTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyImportTariffThree:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyImportTariffThreeTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyImportTariffFour:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyImportTariffFourTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyImportTariffFive:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyImportTariffFiveTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyImportTariffSix:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyImportTariffSixTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyImportTariffSeven:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyImportTariffSevenTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ReactiveEnergyImportTariffEight:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, ReactiveEnergyImportTariffEightTitle, records, 4, "#FFFFFF", -3, 6, fromFile);
                    }
                case ActiveEnergyImport:
                    {
                        // The four totals are charted as columns in group 4 next to the import
                        // tariffs, each with its own colour, and use mult -3 and accuracy 6.
                        return new ArchiveUnit(ArchiveChartType.Column, ActiveEnergyImportTitle, records, 4, "#f54f4f", -3, 6, fromFile);
                    }
                case ActiveEnergyExport:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, ActiveEnergyExportTitle, records, 4, "#bb6fc9", -3, 6, fromFile);
                    }
                case ReactiveEnergyImport:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, ReactiveEnergyImportTitle, records, 4, "#7486c8", -3, 6, fromFile);
                    }
                case ReactiveEnergyExport:
                    {
                        return new ArchiveUnit(ArchiveChartType.Column, ReactiveEnergyExportTitle, records, 4, "#64b5f6", -3, 6, fromFile);
                    }

                case KpmMaxDurationHighZoneObis:
                    {
                        // The Kpm series get ChartType None, group 4, the shared grey colour, no
                        // offset shift and accuracy 1.
                        return new ArchiveUnit(ArchiveChartType.None, KpmMaxDurationHighZoneTitle, records, 4, "#cdcccd", 0, 1, fromFile);
                    }
                case KpmMaxDurationLowZoneObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, KpmMaxDurationLowZoneTitle, records, 4, "#cdcccd", 0, 1, fromFile);
                    }
                case KpmMaxHighZoneObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, KpmMaxHighZoneTitle, records, 4, "#cdcccd", 0, 1, fromFile);
                    }
                case KpmMaxLowZoneObis:
                    {
                        return new ArchiveUnit(ArchiveChartType.None, KpmMaxLowZoneTitle, records, 4, "#cdcccd", 0, 1, fromFile);
                    }
                default:
                    {
                        // Unknown codes yield null instead of throwing. The GetDefaultFor... lists
                        // never reach this branch, but CreateArchiveUnit(CsvArchiveUnit) would if
                        // a dictionary value lacked a case here.
                        return null;
                    }
            }
        }
    }

    /// <summary>
    /// How a unit is drawn, as set by the OBIS switch. The switch gives None to the maximum-power,
    /// export tariff, reactive tariff and Kpm series.
    /// </summary>
    public enum ArchiveChartType
    {
        /// <summary>
        /// Assigned to series that the switch does not give a column or line.
        /// </summary>
        None,
        /// <summary>
        /// Assigned to the plain A/R quantities, the active import tariffs and the totals.
        /// </summary>
        Column,
        /// <summary>
        /// Assigned to temperature and the voltages, U, Ua, Ub and Uc.
        /// </summary>
        Line
    }
}
