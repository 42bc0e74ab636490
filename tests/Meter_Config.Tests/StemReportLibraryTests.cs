using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using StemReportLibrary;
using StemReportLibrary.Properties;
using Xunit;

namespace Meter_Config.Tests
{
    public class StemReportLibraryTests
    {
        private static readonly DateTime End = new DateTime(2024, 3, 1);
        private static readonly DateTime Start = End.AddDays(-1);
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAQAAAC1HAwCAAAAC0lEQVR42mNkYAAAAAYAAjCB0C8AAAAASUVORK5CYII=");

        private static VoltageProfileRecord V(byte code, double minutesBeforeEnd, uint lengthMs, double depth = 0, uint voltage = 0)
            => new VoltageProfileRecord { RecordValue = code, Time = End.AddMinutes(-minutesBeforeEnd), Length = lengthMs, DepthInPercent = depth, AnyPhaseVoltage = voltage };

        private static ProfileRecord R(byte code, double minutesAfterStart)
            => new ProfileRecord { RecordValue = code, Time = Start.AddMinutes(minutesAfterStart) };

        private static HarmonicParameters H(int number, double k)
        {
            HarmonicPhaseParameter Phase() => new HarmonicPhaseParameter { K95 = k, K100 = k, TOne = 1, TTwo = 2 };
            return new HarmonicParameters { Number = number, PhaseA = Phase(), PhaseB = Phase(), PhaseC = Phase() };
        }

        private static MaceProfile Mace(MaceProfilePeriod period) => new MaceProfile
        {
            EndDate = End,
            MaceProfilePeriod = period,
            GreatestPonA = 4,
            TopK2u = 1,
            GreatestK2u = 5,
            Harmonics = Enumerable.Range(2, 39).Select(n => H(n, n == 5 ? 7 : 0.1)).ToArray(),
            SummaryHarmonic = H(0, 3)
        };

        private static double[] Counts(Dictionary<string, double> table, string format, int count)
            => Enumerable.Range(1, count).Select(i => table[string.Format(format, i)]).ToArray();

        [Fact]
        public void AbortTable_CountsInterruptionsByDurationBand()
        {
            var profile = new VoltageProfile { Records = new[] { V(27, 10, 300), V(27, 20, 800), V(27, 30, 3000), V(27, 40, 200000), V(27, 2000, 3000), V(30, 50, 3000, 50) } };

            var table = new AbortTable(profile, Start, End).ToTable();

            Assert.Equal(new double[] { 1, 1, 1, 0, 0, 0, 1 }, Counts(table, "[AB{0}]", 7));
            Assert.Equal(200, table["[ABMaxDuration]"]);
        }

        [Fact]
        public void DipTable_CountsByResidualVoltageAndDuration()
        {
            var profile = new VoltageProfile { Records = new[] { V(30, 10, 100, 12), V(30, 20, 3000, 50), V(30, 30, 30000, 95), V(30, 40, 3000, 5), V(30, 50, 5, 50), V(30, 60, 120000, 50), V(31, 70, 3000, 50) } };

            var table = new DipTable(profile, 230, Start, End).ToTable();

            Assert.Equal(new[] { "[Dip11]", "[Dip34]", "[Dip56]" }, table.Where(p => p.Value != 0).Select(p => p.Key).OrderBy(k => k));
            Assert.All(table.Values.Where(v => v != 0), v => Assert.Equal(1, v));
        }

        [Fact]
        public void OverstrainTable_CountsByLevelAndDuration()
        {
            var profile = new VoltageProfile { Records = new[] { V(31, 10, 150, 15), V(31, 20, 700, 30), V(31, 30, 50000, 70), V(31, 40, 700, 85), V(31, 50, 700, 10), V(30, 60, 700, 30) } };

            var table = new OverstrainTable(profile, 230, Start, End).ToTable();

            Assert.Equal(24, table.Count);
            Assert.Equal(new[] { "[OS11]", "[OS23]", "[OS46]" }, table.Where(p => p.Value != 0).Select(p => p.Key).OrderBy(k => k));
        }

        [Fact]
        public void FrequencyTable_ListsDeviationsAndChartKeepsLargestAtSameTime()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var quality = new QualityProfile { Records = new[] { R(64, 10), R(129, 20), R(16, 30), R(32, 30), R(128, 40), R(32, 2000) } };
            var power = new PowerProfile { Records = new[] { R(1, 50), R(2, 55) } };

            var table = new FrequencyTable(quality, power, Start, End);

            Assert.Equal(new[] { ">=0.2", "0", "<=-0.2", "<=-0.4", ">=0.4", "0" }, table.Table.Select(u => u.Value));
            Assert.Equal(new[] { 10, 20, 30, 30, 40, 50 }, table.Table.Select(u => (int)(u.Time - Start).TotalMinutes));
            Assert.Equal(new[] { 0, 0.2, 0, -0.4, 0.4, 0 }, table.ChartModels.Take(6).Select(m => m.Value));
            Assert.Equal(End, table.ChartModels.Last().DateTime);
            Assert.Equal(0.4, new FrequencyTable(new QualityProfile { Records = new[] { R(128, 40) } }, new PowerProfile { Records = new ProfileRecord[0] }, Start, End).ChartModels.Last().Value);
        }

        [Fact]
        public void VoltageTable_CountsDeviationsByDurationUntilReturnOrPowerOff()
        {
            var quality = new QualityProfile { Records = new[] { R(8, 60), R(1, 65), R(8, 180), R(1, 240), R(8, 300), R(1, 600), R(8, 700), R(1, 700.5), R(8, 800) } };
            var power = new PowerProfile { Records = new[] { R(1, 830) } };

            var table = new VoltageTable(quality, power, Start, End).ToTable();

            Assert.Equal(new double[] { 1, 2, 1 }, Counts(table, "[V{0}]", 3));
        }

        [Theory]
        [InlineData(MaceProfilePeriod.Day)]
        [InlineData(MaceProfilePeriod.Week)]
        public void Report_FillsTemplateOfItsPeriod(MaceProfilePeriod period)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var start = period == MaceProfilePeriod.Day ? Start : End.AddDays(-7);
            var pqp = new[] { 10, 20, 0 }.Select(m => new PqpProfileRecord { Date = start.AddMinutes(m), VoltageA = 57.5, AmperageA = 2 }).ToArray();
            var voltage = new VoltageProfile { Records = new[] { V(27, 10, 3000), V(30, 20, 3000, 50, 29000), V(31, 30, 700, 30, 75000) } };
            var quality = new QualityProfile { Records = new[] { R(64, 10) } };
            var power = new PowerProfile { Records = new ProfileRecord[0] };

            var report = new QualityReport(power, quality, voltage, Mace(period), pqp, 2, 123456, 5, 100);

            Assert.Equal((start, "СТЭМ-300 3×57,7/100 В", 57.7, 2), (report.StartTime, report.MeterType, report.BaseVoltage, report.PqpProfile.Length));

            var book = new HSSFWorkbook(new MemoryStream(period == MaceProfilePeriod.Day ? Resources.Day : Resources.Week));
            var baseVoltage = report.BaseVoltage * report.VoltageTransformationRatio;
            var overstrain = new OverstrainTable(report.VoltageProfileWithTransformation, baseVoltage, report.StartTime, report.EndTime);
            var dips = new DipTable(report.VoltageProfileWithTransformation, baseVoltage, report.StartTime, report.EndTime);
            var aborts = new AbortTable(report.VoltageProfile, report.StartTime, report.EndTime);
            book.WriteMainPage(report.Serial, report.MeterType, report.StartTime, report.EndTime, report.MaceProfile);
            book.WriteAdditionalPage(report.StartTime, report.EndTime);
            book.WriteMaceTable("приложение1", report.MaceProfile);
            book.WriteAbortTable("приложение1", aborts);
            book.WriteOverstrainTable("приложение1", overstrain);
            book.WriteDipTable("приложение1", dips);
            book.WritePqpTable("Профиль", report.PqpProfileWithTransformation, 1);
            book.WriteDipTablePage("Провалы", dips.CreateDipEvents());
            book.WriteOverstarinTablePage("Перенапряжения", overstrain.CreateOverstrainEvents());
            book.WriteAbortTablePage("Пропадания", aborts.CreateAbortEvents());
            book.WriteFrequencyTablePage("dF", new FrequencyTable(report.QualityProfile, report.PowerProfile, report.StartTime, report.EndTime));
            foreach (var page in new[] { "dF(График)", "dU(График)", "Провалы, перенапряжения(График)" })
                book.PasteImage(page, () => Png);
            var saved = new MemoryStream();
            book.Write(saved);
            book = new HSSFWorkbook(new MemoryStream(saved.ToArray()));

            string Text(string sheet, int row, int col) => book.GetSheet(sheet).GetRow(row).GetCell(col).ToString();
            double[] Numbers(string sheet, string label) => book.GetSheet(sheet).Cast<IRow>().Single(r => r.GetCell(0)?.ToString() == label)
                .Cells.Skip(1).Select(c => c.NumericCellValue).ToArray();

            Assert.Contains(period == MaceProfilePeriod.Day ? "сутки" : "неделя", Text("протокол", 1, 1));
            Assert.Equal(new[] { start.ToString(), End.ToString(), "СТЭМ-300 3×57,7/100 В", "123456" }, Enumerable.Range(2, 4).Select(r => Text("протокол", r, 1)));
            Assert.Equal("☑☑☒☑☑☒☑", string.Concat(Enumerable.Range(8, 7).Select(r => Text("протокол", r, 1))));

            var additional = book.GetSheet("приложение1").Cast<IRow>().SelectMany(r => r.Cells).ToArray();
            Assert.DoesNotContain(additional, c => c.CellType == CellType.String && (c.StringCellValue.StartsWith("{") || c.StringCellValue.StartsWith("[")));
            Assert.Equal(new double[] { 0, 0, 1, 0, 0, 0, 0, 3 }, Numbers("приложение1", "Количество"));
            Assert.Equal(new double[] { 0, 0, 0, 1, 0, 0 }, Numbers("приложение1", "70–40"));
            Assert.Equal(new double[] { 0, 0, 1, 0, 0, 0 }, Numbers("приложение1", "120–140"));
            Assert.Equal(new double[] { 7, 7, 7, 7, 7, 7, 1, 1, 1, 2, 2, 2 }, Numbers("приложение1", "5"));

            var profile = book.GetSheet("Профиль");
            Assert.Equal(2, profile.LastRowNum);
            Assert.Equal((start.AddMinutes(10).ToString(), 5750.0, 10.0), (Text("Профиль", 1, 0), profile.GetRow(1).GetCell(1).NumericCellValue, profile.GetRow(1).GetCell(4).NumericCellValue));
            foreach (var page in new[] { "U(График)", "I(График)", "P(График)", "Q(График)", "S(График)", "δU+(График)", "δU-(График)", "Uab,Ubc,Uac(График)", "K0U(График)", "K2U(График)" })
                foreach (var series in HSSFChart.GetSheetCharts((HSSFSheet)book.GetSheet(page)).Single().Series)
                {
                    Assert.Equal((1, 2, 0), (series.GetCategoryLabelsCellRange().FirstRow, series.GetCategoryLabelsCellRange().LastRow, series.GetCategoryLabelsCellRange().FirstColumn));
                    Assert.Equal((1, 2), (series.GetValuesCellRange().FirstRow, series.GetValuesCellRange().LastRow));
                }

            Assert.Equal(new[] { 1, 3, 50, 2900.0 }, book.GetSheet("Провалы").GetRow(1).Cells.Where(c => c.CellType == CellType.Numeric).Select(c => c.NumericCellValue));
            Assert.Equal(new[] { 1, 0.7, 30, 7500.0 }, book.GetSheet("Перенапряжения").GetRow(1).Cells.Where(c => c.CellType == CellType.Numeric).Select(c => c.NumericCellValue));
            Assert.Equal((End.AddMinutes(-10).AddSeconds(-3).ToString(), 3.0), (Text("Пропадания", 1, 1), book.GetSheet("Пропадания").GetRow(1).GetCell(3).NumericCellValue));
            Assert.Equal((Start.AddMinutes(10).ToString(), ">=0.2"), (Text("dF", 1, 0), Text("dF", 1, 1)));
            Assert.Equal(3, book.GetAllPictures().Count);
        }

        [Fact]
        public void Report_RefusesIncompleteDataAndUnknownMeterType()
        {
            var quality = new QualityProfile();
            var power = new PowerProfile { Records = new ProfileRecord[0] };
            var voltage = new VoltageProfile();
            var pqp = new PqpProfileRecord[0];
            var fewHarmonics = Mace(MaceProfilePeriod.Day);
            fewHarmonics.Harmonics = fewHarmonics.Harmonics.Skip(1).ToArray();
            var noSummary = Mace(MaceProfilePeriod.Day);
            noSummary.SummaryHarmonic = null;

            Assert.Throws<IncorrectHarmonicsException>(() => new QualityReport(power, quality, voltage, fewHarmonics, pqp, 1, 1, 1, 1));
            Assert.Throws<IncorrectHarmonicsException>(() => new QualityReport(power, quality, voltage, noSummary, pqp, 1, 1, 1, 1));
            Assert.Throws<IncorrectQualityProfileException>(() => new QualityReport(power, new QualityProfile { Records = null }, voltage, Mace(MaceProfilePeriod.Day), pqp, 1, 1, 1, 1));
            Assert.Throws<IncorrectPowerProfileException>(() => new QualityReport(new PowerProfile(), quality, voltage, Mace(MaceProfilePeriod.Day), pqp, 1, 1, 1, 1));
            Assert.Throws<IncorrectVoltageProfileException>(() => new QualityReport(power, quality, new VoltageProfile { Records = null }, Mace(MaceProfilePeriod.Day), pqp, 1, 1, 1, 1));
            Assert.Throws<MeterTypeException>(() => new QualityReport(power, quality, voltage, Mace(MaceProfilePeriod.Day), pqp, 99, 1, 1, 1));
            Assert.Throws<IncorrectPqpProfileException>(() => new QualityReport(power, quality, voltage, Mace(MaceProfilePeriod.Day), null, 1, 1, 1, 1));
        }
    }
}
