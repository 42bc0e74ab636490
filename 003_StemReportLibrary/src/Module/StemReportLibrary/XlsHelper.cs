/*
 * Fills a pre-built .xls report template through NPOI by writing into named sheets. Two mechanisms
 * are used: ReplaceCells swaps any text cell whose whole content equals a key such as "{Serial}"
 * for its mapped value, and the Write…Page and WritePqpTable methods write data rows from a given
 * row index downward. WritePqpTable also stretches the series ranges of the first chart on each of
 * ten fixed chart sheets to cover exactly the rows it wrote. A placeholder only matches while the
 * cell still holds its text, so each placeholder is filled once per workbook.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace StemReportLibrary
{
    /// <summary>
    /// Stateless extension methods; every call works only on the workbook passed in, and each named
    /// sheet is expected to exist in the template.
    /// </summary>
    public static class XlsHelper
    {
        /// <summary>
        /// Fills the "протокол" sheet. Dates are formatted with the current thread culture, so the
        /// text differs between machines, and each compliance check becomes one of the two symbols
        /// from OkSymbol.
        /// </summary>
        public static void WriteMainPage(this IWorkbook workBook, uint serial, string meterType, DateTime startTime, DateTime endTime, MaceProfile mace)
            => workBook.GetSheet("протокол").ReplaceCells(new Dictionary<string, string>
            {
                ["{StartDate}"] = startTime.ToString(CultureInfo.CurrentCulture),
                ["{EndDate}"] = endTime.ToString(CultureInfo.CurrentCulture),
                ["{Serial}"] = serial.ToString(),
                ["{MeterType}"] = meterType,
                ["{VIOK}"] = OkSymbol(mace.VoltageIsOk()),
                ["{FIOK}"] = OkSymbol(mace.FreqIsOk()),
                ["{K2K}"] = OkSymbol(mace.K2uIsOk()),
                ["{K0K}"] = OkSymbol(mace.K0uIsOk()),
                ["{FLO}"] = OkSymbol(mace.FlickerIsOk()),
                ["{HAR}"] = OkSymbol(mace.IsHarmonicOk()),
                ["{SHAR}"] = OkSymbol(mace.IsSummaryHarmonicOk())
            });
            
        /// <summary>
        /// Writes only the start and end placeholders of the "приложение1" sheet, with the same
        /// culture-dependent date text as the main page.
        /// </summary>
        public static void WriteAdditionalPage(this IWorkbook workBook, DateTime startTime, DateTime endTime)
            => workBook.GetSheet("приложение1").ReplaceCells(new Dictionary<string, string>
            {
                ["{StartDate}"] = startTime.ToString(CultureInfo.CurrentCulture),
                ["{EndDate}"] = endTime.ToString(CultureInfo.CurrentCulture)
            });

        /// <summary>
        /// Writes one row per record and then rebinds the chart ranges. Each row has 27 cells in a
        /// fixed order, starting with the date in column 0 and ending with
        /// NegativeVoltageDeviationC in column 26; the template headers and chart value columns
        /// depend on this order.
        /// </summary>
        public static void WritePqpTable(this HSSFWorkbook workBook, string sheetTitle, PqpProfileRecord[] records, int rowSkipCount)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            // Row indexes run from rowSkipCount to rowSkipCount + Length - 1, so with rowSkipCount
            // 1 and 3 records, rows 1, 2 and 3 are written and records[0..2] are read.
            for (var i = rowSkipCount; i < records.Length + rowSkipCount; i++)
            {
                var row = sheet.CreateRow(i);
                var record = records[i - rowSkipCount];
                var k = 0;
                row.AddCell(k++, record.Date);
                row.AddCell(k++, record.VoltageA);
                row.AddCell(k++, record.VoltageB);
                row.AddCell(k++, record.VoltageC);
                row.AddCell(k++, record.AmperageA);
                row.AddCell(k++, record.AmperageB);
                row.AddCell(k++, record.AmperageC);
                row.AddCell(k++, record.ActivePowerA);
                row.AddCell(k++, record.ActivePowerB);
                row.AddCell(k++, record.ActivePowerC);
                row.AddCell(k++, record.ReactivePowerA);
                row.AddCell(k++, record.ReactivePowerB);
                row.AddCell(k++, record.ReactivePowerC);
                row.AddCell(k++, record.FullPowerA);
                row.AddCell(k++, record.FullPowerB);
                row.AddCell(k++, record.FullPowerC);
                row.AddCell(k++, record.ReverseVoltageUnbalanceCoefficient);
                row.AddCell(k++, record.ZeroVoltageUnbalanceCoefficient);
                row.AddCell(k++, record.PositiveVoltageDeviationA);
                row.AddCell(k++, record.PositiveVoltageDeviationB);
                row.AddCell(k++, record.PositiveVoltageDeviationC);
                row.AddCell(k++, record.InterphaseVoltageAb);
                row.AddCell(k++, record.InterphaseVoltageBc);
                row.AddCell(k++, record.InterphaseVoltageCa);
                row.AddCell(k++, record.NegativeVoltageDeviationA);
                row.AddCell(k++, record.NegativeVoltageDeviationB);
                // The last cell uses k without incrementing, since no column follows.
                row.AddCell(k, record.NegativeVoltageDeviationC);
            }
            // Returning here leaves the template charts unchanged when there is no data; otherwise
            // the ranges below would run from row 1 to row 0.
            if (records.Length == 0) return;
            // Chart sheets whose first chart gets rebound; First() throws if a sheet has no chart.
            var pages = new[]
            {
                "U(График)",
                "I(График)",
                "P(График)",
                "Q(График)",
                "S(График)",
                "δU+(График)",
                "δU-(График)",
                "Uab,Ubc,Uac(График)",
                "K0U(График)",
                "K2U(График)",
            };
            foreach (var page in pages)
            {
                var sheetR = workBook.GetSheet(page) as HSSFSheet;
                var charts = HSSFChart.GetSheetCharts(sheetR);
                var chart = charts.First();
                foreach (HSSFChart.HSSFSeries serie in chart.Series)
                {
                    // Ranges are 0-based rows 1 through records.Length, which covers the written
                    // data when rowSkipCount is 1. With 3 records, the labels come from column 0,
                    // rows 1 to 3.
                    serie.SetCategoryLabelsCellRange(new CellRangeAddress(1, records.Length, 0, 0));
                    // Each series keeps the column the template assigned to it; only the row span
                    // changes.
                    var col = serie.GetValuesCellRange().FirstColumn;
                    serie.SetValuesCellRange(new CellRangeAddress(1, records.Length, col, col));
                }
            }

            // Tells Excel to recompute formulas on this sheet when the file is opened, so any that
            // refer to the new rows show fresh values.
            sheet.ForceFormulaRecalculation = true;
        }

        /// <summary>
        /// Maps a check result to a checked-box or crossed-box character for the text cells of the
        /// main page.
        /// </summary>
        private static string OkSymbol(bool value) => value ? "☑" : "☒";

        /// <summary>
        /// Builds the map of numeric placeholders for one sheet, then replaces them in a single
        /// pass. Dictionary.Add throws ArgumentException on a repeated key, so two harmonics with
        /// the same Number make the whole call fail before the sheet is touched.
        /// </summary>
        public static void WriteMaceTable(this IWorkbook workBook, string sheetTitle, MaceProfile profile)
        {
            var m = new Dictionary<string, double>
            {
                ["{TopDf}"] = profile.TopDf,
                ["{GreatestDf}"] = profile.GreatestDf,
                ["{DownDf}"]= profile.DownDf,
                ["{LowestDf}"]= profile.LowestDf,
                ["{TOneDf}"] = profile.TOneDf,
                ["{TtwoDf}"] = profile.TtwoDf,

                ["{GreatestPonA}"] = profile.GreatestPonA,
                ["{GreatestPonB}"] = profile.GreatestPonB,
                ["{GreatestPonC}"] = profile.GreatestPonC,
                ["{GreatestKdfA}"] = profile.GreatestKdfA,
                ["{GreatestKdfB}"] = profile.GreatestKdfB,
                ["{GreatestKdfC}"] = profile.GreatestKdfC,
                ["{TtwoPonA}"] = profile.TtwoPonA,
                ["{TtwoPonB}"] = profile.TtwoPonB,
                ["{TtwoPonC}"] = profile.TtwoPonC,

                ["{GreatestOonA}"] = profile.GreatestOonA,
                ["{GreatestOonB}"] = profile.GreatestOonB,
                ["{GreatestOonC}"] = profile.GreatestOonC,
                ["{TtwoOonA}"] = profile.TtwoOonA,
                ["{TtwoOonB}"] = profile.TtwoOonB,
                ["{TtwoOonC}"] = profile.TtwoOonC,

                ["{TopK2u}"] = profile.TopK2u,
                ["{GreatestK2u}"] = profile.GreatestK2u,
                ["{TOneK2u}"] = profile.TOneK2u,
                ["{TtwoK2u}"] = profile.TtwoK2u,

                ["{TopK0u}"] = profile.TopK0u,
                ["{GreatestK0u}"] = profile.GreatestK0u,
                ["{TOneK0u}"] = profile.TOneK0u,
                ["{TtwoK0u}"] = profile.TtwoK0u
            };

            // Each harmonic adds 12 keys, prefixed by its number. Number 3, for example, gives
            // "{3K95A}" through "{3TTWOC}".
            foreach (var h in profile.Harmonics)
            {
                var k95A = h.PhaseA.K95;
                var k95B = h.PhaseB.K95;
                var k95C = h.PhaseC.K95;
                m.Add("{" + $"{h.Number}K95A" + "}", k95A);
                m.Add("{" + $"{h.Number}K95B" + "}", k95B);
                m.Add("{" + $"{h.Number}K95C" + "}", k95C);
                var k100A = h.PhaseA.K100;
                var k100B = h.PhaseB.K100;
                var k100C = h.PhaseC.K100;
                m.Add("{" + $"{h.Number}K100A" + "}", k100A);
                m.Add("{" + $"{h.Number}K100B" + "}", k100B);
                m.Add("{" + $"{h.Number}K100C" + "}", k100C);
                m.Add("{" + $"{h.Number}TONEA" + "}", h.PhaseA.TOne);
                m.Add("{" + $"{h.Number}TONEB" + "}", h.PhaseB.TOne);
                m.Add("{" + $"{h.Number}TONEC" + "}", h.PhaseC.TOne);
                m.Add("{" + $"{h.Number}TTWOA" + "}", h.PhaseA.TTwo);
                m.Add("{" + $"{h.Number}TTWOB" + "}", h.PhaseB.TTwo);
                m.Add("{" + $"{h.Number}TTWOC" + "}", h.PhaseC.TTwo);
            }
            // The summary keys have no numeric prefix, so they cannot collide with the
            // per-harmonic keys above.
            m.Add("{K95A}", profile.SummaryHarmonic.PhaseA.K95);
            m.Add("{K95B}", profile.SummaryHarmonic.PhaseB.K95);
            m.Add("{K95C}", profile.SummaryHarmonic.PhaseC.K95);
            m.Add("{K100A}", profile.SummaryHarmonic.PhaseA.K100);
            m.Add("{K100B}", profile.SummaryHarmonic.PhaseB.K100);
            m.Add("{K100C}", profile.SummaryHarmonic.PhaseC.K100);
            m.Add("{TONEA}", profile.SummaryHarmonic.PhaseA.TOne);
            m.Add("{TONEB}", profile.SummaryHarmonic.PhaseB.TOne);
            m.Add("{TONEC}", profile.SummaryHarmonic.PhaseC.TOne);
            m.Add("{TTWOA}", profile.SummaryHarmonic.PhaseA.TTwo);
            m.Add("{TTWOB}", profile.SummaryHarmonic.PhaseB.TTwo);
            m.Add("{TTWOC}", profile.SummaryHarmonic.PhaseC.TTwo);

            // Replacement happens only after the map is complete, so a failed Add leaves the sheet
            // unchanged.
            var sheet = workBook.GetSheet(sheetTitle);
            sheet.ReplaceCells(m);
            return;
        }

        /// <summary>
        /// Lets the table build its own placeholder map through ToTable, then fills the matching
        /// cells of the named sheet.
        /// </summary>
        public static void WriteAbortTable(this IWorkbook workBook, string sheetTitle, AbortTable abortTable)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            sheet.ReplaceCells(abortTable.ToTable());
        }
        /// <summary>
        /// Same placeholder fill as WriteAbortTable, for the overstrain summary.
        /// </summary>
        internal static void WriteOverstrainTable(this IWorkbook workBook, string sheetTitle, OverstrainTable table)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            sheet.ReplaceCells(table.ToTable());
        }
        /// <summary>
        /// Same placeholder fill, for the voltage summary sheet.
        /// </summary>
        internal static void WriteVoltageTable(this IWorkbook workBook, string sheetTitle, VoltageTable table)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            sheet.ReplaceCells(table.ToTable());
        }
        /// <summary>
        /// Same placeholder fill, for the dip summary sheet.
        /// </summary>
        internal static void WriteDipTable(this IWorkbook workBook, string sheetTitle, DipTable table)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            sheet.ReplaceCells(table.ToTable());
        }
        /// <summary>
        /// Writes one dip per row from row 1, leaving row 0 for the header. OrderBy yields a new
        /// sorted array, so the caller's array is not reordered. Column 0 holds the 1-based
        /// position in start-time order, followed by start, end, length, depth and voltage.
        /// </summary>
        internal static void WriteDipTablePage(this IWorkbook workBook, string sheetTitle, DipTable.DipUnit[] units)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            units = units.OrderBy(unit => unit.StartTime).ToArray();
            for (var i = 0; i < units.Length; i++)
            {
                var row = sheet.CreateRow(i + 1);
                var unit = units[i];
                var k = 0;
                row.AddCell(k++, i + 1);
                row.AddCell(k++, unit.StartTime);
                row.AddCell(k++, unit.EndTime);
                row.AddCell(k++, unit.Length);
                row.AddCell(k++, unit.DepthInPercent);
                row.AddCell(k, unit.Voltage);
            }
        }

        /// <summary>
        /// Same layout as the dip page, but with only the sequence number, start, end and length
        /// columns.
        /// </summary>
        public static void WriteAbortTablePage(this IWorkbook workBook, string sheetTitle, AbortTable.AbortUnit[] units)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            units = units.OrderBy(unit => unit.StartTime).ToArray();
            for (var i = 0; i < units.Length; i++)
            {
                var row = sheet.CreateRow(i + 1);
                var unit = units[i];
                var k = 0;
                row.AddCell(k++, i + 1);
                row.AddCell(k++, unit.StartTime);
                row.AddCell(k++, unit.EndTime);
                row.AddCell(k++, unit.Length);
            }
        }

        /// <summary>
        /// Same six-column layout and start-time ordering as WriteDipTablePage, for overstrain
        /// events.
        /// </summary>
        internal static void WriteOverstarinTablePage(this IWorkbook workBook, string sheetTitle, OverstrainTable.OverstrainUnit[] units)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            units = units.OrderBy(unit => unit.StartTime).ToArray();
            for (var i = 0; i < units.Length; i++)
            {
                var row = sheet.CreateRow(i + 1);
                var unit = units[i];
                var k = 0;
                row.AddCell(k++, i + 1);
                row.AddCell(k++, unit.StartTime);
                row.AddCell(k++, unit.EndTime);
                row.AddCell(k++, unit.Length);
                row.AddCell(k++, unit.DepthInPercent);
                row.AddCell(k, unit.Voltage);
            }
        }

        /// <summary>
        /// Writes frequency samples sorted by Time from row 1, with time in column 0 and value in
        /// column 1, and no sequence number.
        /// </summary>
        internal static void WriteFrequencyTablePage(this IWorkbook workBook, string sheetTitle, FrequencyTable table)
        {
            var sheet = workBook.GetSheet(sheetTitle);
            var units = table.Table.OrderBy(unit => unit.Time).ToArray();
            for (var i = 0; i < units.Length; i++)
            {
                var row = sheet.CreateRow(i + 1);
                var unit = units[i];
                var k = 0;
                row.AddCell(k++, unit.Time);
                row.AddCell(k, unit.Value);
            }
        }

        /// <summary>
        /// Calls imageFunc once, adds the bytes to the workbook as a PNG, and anchors the picture
        /// at the top-left cell of the sheet. Resize(1) sizes it to the image's own dimensions. The
        /// as casts to HSSF types assume an .xls workbook.
        /// </summary>
        public static void PasteImage(this IWorkbook workbook, string page, Func<byte[]> imageFunc)
        {
            var sheet = workbook.GetSheet(page);
            var helper = workbook.GetCreationHelper() as HSSFCreationHelper;

            var bytes = imageFunc();

            var image = workbook.AddPicture(bytes, PictureType.PNG);

            var patriarch = sheet.CreateDrawingPatriarch();
            var anchor = helper.CreateClientAnchor() as HSSFClientAnchor;
            anchor.Col1 = 0;
            anchor.Row1 = 0;
            var picture = patriarch.CreatePicture(anchor, image) as HSSFPicture;
            picture.Resize(1);
        }


        /// <summary>
        /// Dates are stored as culture-formatted text, not Excel date numbers, so the sheet cannot
        /// sort or chart them as dates.
        /// </summary>
        public static void AddCell(this IRow row, int index, DateTime time)
            => row.CreateCell(index, CellType.String).SetCellValue(time.ToString(CultureInfo.CurrentCulture));
        public static void AddCell(this IRow row, int index, string value) 
            => row.CreateCell(index, CellType.String).SetCellValue(value);
        /// <summary>
        /// Stores the value as a numeric cell; the parameter name does not matter, since any double
        /// is written as-is.
        /// </summary>
        public static void AddCell(this IRow row, int index, double time)
            => row.CreateCell(index, CellType.Numeric).SetCellValue(time);


        /// <summary>
        /// Visits every row and cell that physically exists on the sheet. A string cell is replaced
        /// only when its whole text equals a key, with the default case-sensitive match, so
        /// "{TopDf} V" is left untouched.
        /// </summary>
        public static void ReplaceCells(this ISheet sheet, Dictionary<string, double> data)
        {
            var enumerator = sheet.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var row = enumerator.Current as IRow;
                var itor = row.GetEnumerator();
                while (itor.MoveNext())
                {
                    var cell = itor.Current;

                    if (cell.CellType == CellType.String)
                        if (data.ContainsKey(cell.StringCellValue))
                        {
                            var key = cell.StringCellValue;
                            // Writing 0 first makes the cell numeric, so the type switch never has
                            // to convert the placeholder text to a number before the real value is
                            // set.
                            cell.SetCellValue(0d);
                            cell.SetCellType(CellType.Numeric);
                            cell.SetCellValue(data[key]);
                        }
                }
            }
            enumerator.Reset();
        }

        /// <summary>
        /// Text counterpart of the numeric overload; matched cells stay strings and receive the
        /// mapped text, matched the same whole-cell, case-sensitive way.
        /// </summary>
        public static void ReplaceCells(this ISheet sheet, Dictionary<string, string> data)
        {
            var enumerator = sheet.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var row = enumerator.Current as IRow;
                var itor = row.GetEnumerator();
                while (itor.MoveNext())
                {
                    var cell = itor.Current;
                    
                    if (cell.CellType == CellType.String)
                        if (data.ContainsKey(cell.StringCellValue))
                        {
                            var key = cell.StringCellValue;
                            cell.SetCellType(CellType.String);
                            cell.SetCellValue(data[key]);
                        }
                }
            }
            enumerator.Reset();
        }
    }
}
