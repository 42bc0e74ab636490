/*
 * Builds a power-quality report for one meter and writes it as an Excel workbook. The constructor
 * validates the supplied profiles and takes the report window from the mace profile. It looks up
 * the meter's title and base voltage in a JSON table loaded once from resources, and precomputes
 * the abort, frequency and voltage tables. Save fills a day or week template sheet by sheet and
 * builds overstrain and dip tables from either raw or transformed voltage data. It then renders
 * three charts on one shared STA thread before writing the workbook into a fresh stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Media;
using NPOI.HSSF.UserModel;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Threading.Tasks.Schedulers;
using StemReportLibrary.Properties;
namespace StemReportLibrary
{
	public class QualityReport
	{
		/// <summary>
		/// Meter descriptions shared by all instances; a constructor call whose meter type is
		/// absent here throws MeterTypeException.
		/// </summary>
		private static MeterTypeDescription[] MeterTypes
		{
			get;
		}
		public string MeterType
		{
			get;
		}
		public uint Serial
		{
			get;
		}
		public uint AmperageTransformationRatio
		{
			get;
		}
		public uint VoltageTransformationRatio
		{
			get;
		}
		public PqpProfileRecord[] PqpProfile
		{
			get;
		}
		public PqpProfileRecord[] PqpProfileWithTransformation
		{
			get;
		}
		public MaceProfile MaceProfile
		{
			get;
		}
		public PowerProfile PowerProfile
		{
			get;
		}
		public QualityProfile QualityProfile
		{
			get;
		}
		public VoltageProfile VoltageProfile
		{
			get;
		}
		public VoltageProfile VoltageProfileWithTransformation
		{
			get;
		}
		public DateTime StartTime
		{
			get;
		}
		public DateTime EndTime
		{
			get;
		}
		public double BaseVoltage
		{
			get;
		}
		private readonly AbortTable _abortTable;
		private readonly FrequencyTable _frequencyTable;
		private readonly VoltageTable _voltageTable;
		/// <summary>
		/// One-thread STA scheduler shared by every report, so chart rendering from concurrent Save
		/// calls runs one task at a time on the same thread.
		/// </summary>
		private static StaTaskScheduler _dispatcher = new StaTaskScheduler(1);
		/// <summary>
		/// Static brushes created lazily by Init on the scheduler thread and never reset
		/// afterwards.
		/// </summary>
		private static SolidColorBrush _phaseAColor;
		private static SolidColorBrush _phaseBColor;
		private static SolidColorBrush _phaseCColor;
		/// <summary>
		/// Deserializes the embedded meter list from UTF-8 JSON; an exception here surfaces as a
		/// type initialization failure on first use of the class.
		/// </summary>
		static QualityReport()
		{
			QualityReport.MeterTypes = JsonConvert.DeserializeObject<MeterTypeDescription[]>(Encoding.UTF8.GetString(Resources.Meters));
		}
		public QualityReport(PowerProfile powerProfile, QualityProfile qualityProfile, VoltageProfile voltageProfile, MaceProfile maceProfile, PqpProfileRecord[] pqpProfile, uint meterType, uint serial, uint amperageTransformationRatio, uint voltageTransformationRatio)
		{
			maceProfile.Validate();
			qualityProfile.Validate();
			powerProfile.Validate();
			voltageProfile.Validate();
			this.EndTime = maceProfile.EndDate;
			this.StartTime = maceProfile.StartTime;
			var meterTypeDescription = QualityReport.MeterTypes.FirstOrDefault((MeterTypeDescription meter) => meter.MeterType == meterType);
			if (meterTypeDescription == null)
			{
				throw new MeterTypeException();
			}
			// Keeps only records after StartTime and up to EndTime inclusive, so a record stamped
			// exactly at StartTime is dropped. A null profile throws below, but a profile with no
			// records in the window yields an empty array and is accepted.
			PqpProfileRecord[] array = (pqpProfile == null) ? null : (from pqpUnit in pqpProfile
			where pqpUnit.Date > this.StartTime && pqpUnit.Date <= this.EndTime
			select pqpUnit).ToArray<PqpProfileRecord>();
			if (array == null)
			{
				throw new IncorrectPqpProfileException();
			}
			this.PqpProfile = array;
			this.VoltageProfile = voltageProfile;
			this.VoltageProfileWithTransformation = voltageProfile.CopyWithVoltageTransform(voltageTransformationRatio);
			this.QualityProfile = qualityProfile;
			this.MeterType = meterTypeDescription.Title;
			this.BaseVoltage = meterTypeDescription.Voltage;
			this.PowerProfile = powerProfile;
			this.MaceProfile = maceProfile;
			// Transformed copies are made once here, so Save can switch between raw and scaled
			// data without recomputing them.
			this.PqpProfileWithTransformation = PqpProfileRecordHelper.ApplyTransformation(this.PqpProfile, amperageTransformationRatio, voltageTransformationRatio);
			this.Serial = serial;
			this.AmperageTransformationRatio = amperageTransformationRatio;
			this.VoltageTransformationRatio = voltageTransformationRatio;
			// These three tables are built from the untransformed profiles, whatever flag is later
			// passed to Save.
			this._abortTable = new AbortTable(voltageProfile, this.StartTime, this.EndTime);
			this._frequencyTable = new FrequencyTable(qualityProfile, powerProfile, this.StartTime, this.EndTime);
			this._voltageTable = new VoltageTable(this.QualityProfile, powerProfile, this.StartTime, this.EndTime);
		}
		/// <summary>
		/// Returns a stream positioned at its start, which the caller owns and must dispose; blocks
		/// until chart rendering on the STA thread has finished.
		/// </summary>
		public MemoryStream Save(bool applyTransformationCoefficients)
		{
			MemoryStream memoryStream = new MemoryStream();
			// Charts use a 12-hour scale for windows over 25 hours and a 2-hour scale otherwise,
			// e.g. a 24-hour window gives 2 and a 168-hour window gives 12.
			int hoursScale = ((this.EndTime - this.StartTime).TotalHours > 25.0) ? 12 : 2;
			// Any period other than Day loads the week template.
			MemoryStream stream = new MemoryStream((this.MaceProfile.MaceProfilePeriod == MaceProfilePeriod.Day) ? Resources.Day : Resources.Week);
			HSSFWorkbook workbook = new HSSFWorkbook(stream);
			stream.Dispose();
			XlsHelper.WriteMainPage(workbook, this.Serial, this.MeterType, this.StartTime, this.EndTime, this.MaceProfile);
			// Overstrain and dip tables depend on the transformation flag, so they are built on
			// each call instead of in the constructor.
			var overstrainTable = new OverstrainTable(this.GetVoltageProfile(applyTransformationCoefficients), this.GetBaseVoltage(applyTransformationCoefficients), this.StartTime, this.EndTime);
			var dipTable = new DipTable(this.GetVoltageProfile(applyTransformationCoefficients), this.GetBaseVoltage(applyTransformationCoefficients), this.StartTime, this.EndTime);
			XlsHelper.WriteAdditionalPage(workbook, this.StartTime, this.EndTime);
			XlsHelper.WriteMaceTable(workbook, "приложение1", this.MaceProfile);
			XlsHelper.WriteAbortTable(workbook, "приложение1", this._abortTable);
			XlsHelper.WriteOverstrainTable(workbook, "приложение1", overstrainTable);
			XlsHelper.WriteDipTable(workbook, "приложение1", dipTable);
			XlsHelper.WritePqpTable(workbook, "Профиль", this.GetPqp(applyTransformationCoefficients), 1);
			XlsHelper.WriteDipTablePage(workbook, "Провалы", dipTable.CreateDipEvents());
			XlsHelper.WriteOverstarinTablePage(workbook, "Перенапряжения", overstrainTable.CreateOverstrainEvents());
			XlsHelper.WriteAbortTablePage(workbook, "Пропадания", this._abortTable.CreateAbortEvents());
			XlsHelper.WriteFrequencyTablePage(workbook, "dF", this._frequencyTable);
			var tokenSource = new CancellationTokenSource();
			var token = tokenSource.Token;
			// Chart models are WPF objects, so rendering runs on the STA scheduler thread; Wait
			// makes Save synchronous and rethrows a rendering failure wrapped in an
			// AggregateException.
			Task.Factory.StartNew(delegate
			{
				// Creates the phase brushes on this thread on first use.
				QualityReport.Init();
				// Each chart model is disposed as soon as its image bytes are taken.
				XlsHelper.PasteImage(workbook, "dF(График)", delegate
				{
					byte[] result;
					using (QualityChartModel qualityChartModel = this.CreateFrequencyChart())
					{
						result = qualityChartModel.GetImage(hoursScale, false);
					}
					return result;
				});
				XlsHelper.PasteImage(workbook, "dU(График)", delegate
				{
					byte[] result;
					using (QualityChartModel qualityChartModel2 = this.CreateDeltaVoltageChart())
					{
						result = qualityChartModel2.GetImage(hoursScale, false);
					}
					return result;
				});
				XlsHelper.PasteImage(workbook, "Провалы, перенапряжения(График)", delegate
				{
					byte[] result;
					using (QualityChartModel qualityChartModel3 = new DipAndOverstrainChart(this.GetVoltageProfile(applyTransformationCoefficients), this.GetBaseVoltage(applyTransformationCoefficients), this.StartTime, this.EndTime).CreateChart())
					{
						result = qualityChartModel3.GetImage(hoursScale, false);
					}
					return result;
				});
			}, token, TaskCreationOptions.None, QualityReport._dispatcher).Wait(token);
			// The workbook is written only after all images are pasted, and the position is reset
			// so readers start at the first byte.
			workbook.Write(memoryStream);
			memoryStream.Position = 0L;
			workbook.Close();
			return memoryStream;
		}
		private double GetBaseVoltage(bool needTransform)
		{
			if (!needTransform)
			{
				return this.BaseVoltage;
			}
			// The ratio scales the nominal voltage, e.g. a base of 100 with a ratio of 60 gives
			// 6000.
			return this.BaseVoltage * this.VoltageTransformationRatio;
		}
		private static void Init()
		{
			// Only phase A is checked because all three brushes are assigned together.
			if (QualityReport._phaseAColor == null)
			{
				QualityReport._phaseAColor = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 29, 151, 242));
				QualityReport._phaseBColor = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 247, 66, 52));
				QualityReport._phaseCColor = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 254, 193, 0));
			}
		}
		private QualityChartModel CreateDeltaVoltageChart()
		{
			var seriesCollection = new LiveCharts.SeriesCollection(DateModel.GetMapper())
			{
				new LiveCharts.Wpf.StepLineSeries
				{
					Values = new LiveCharts.ChartValues<DateModel>(this._voltageTable.Models),
					PointGeometrySize = 3.0,
					StrokeThickness = 5.0
				}
			};
			// The 0 to 10 axis fits the step values VoltageTable produces: 10 while a deviation
			// lasts, 0 otherwise.
			return new QualityChartModel(seriesCollection, 0.0, 10.0, "Время", "Отклонение напряжения, %", new DateTime?(this.StartTime), new DateTime?(this.EndTime));
		}
		private QualityChartModel CreateFrequencyChart()
		{
			var seriesCollection = new LiveCharts.SeriesCollection(DateModel.GetMapper())
			{
				new LiveCharts.Wpf.StepLineSeries
				{
					Values = new LiveCharts.ChartValues<DateModel>(this._frequencyTable.ChartModels),
					PointGeometrySize = 3.0,
					StrokeThickness = 5.0
				}
			};
			// Frequency deviation is plotted on a fixed axis from -0.5 to 0.5 Hz.
			return new QualityChartModel(seriesCollection, -0.5, 0.5, "Время", "Отклонение частоты, Гц", new DateTime?(this.StartTime), new DateTime?(this.EndTime));
		}
		private PqpProfileRecord[] GetPqp(bool needTransform)
		{
			if (!needTransform)
			{
				return this.PqpProfile;
			}
			return this.PqpProfileWithTransformation;
		}
		private VoltageProfile GetVoltageProfile(bool needTransform)
		{
			if (!needTransform)
			{
				return this.VoltageProfile;
			}
			return this.VoltageProfileWithTransformation;
		}
	}
}
