/*
 * Backs a WPF page that reads a meter's network measurements through DlmsManager and shows them as
 * a value table, a current/voltage vector chart and four power graphs, with export to an .xls
 * report. UpdateValues requests a reading. Its callback stores the raw state, then on the UI
 * thread builds NetworkSettingsModel, ChartInputData and the charts. A background task then polls
 * again after 700 ms while CycleFlag stays set. SaveReport reuses the stored state and chart
 * input, fills an embedded workbook template, pastes a PNG of an off-screen vector chart and
 * writes the file the user picks. The generation counter lets only the newest poll chain schedule
 * the next read.
 */
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using Meter_Config.Managers;
using Meter_Config.Models;
using Meter_Config.Properties;
using Meter_Config.View;
using NPOI.HSSF.UserModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xceed.Wpf.AvalonDock.Controls;
using Application = System.Windows.Application;
using FlowDocument = System.Windows.Documents.FlowDocument;
using FontFamily = System.Windows.Media.FontFamily;
using Matrix = System.Windows.Media.Matrix;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace Meter_Config.ViewModel
{
    /// <summary>
    /// With OptOut, Json.NET serializes every public field and property not marked to be ignored,
    /// including the public fullPowerGraphModel field alongside its FullPowerGraphModel property.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class NetworkSettingsViewModel : BaseVM, IRestorablePage
    {
        private NetworkSettingsModel _model = new NetworkSettingsModel();
        private NetworkVectorGraphModel _networkVectorVm = new NetworkVectorGraphModel();

        private bool _cycleFlag;
        /// <summary>
        /// Each UpdateValues call increments this atomically, and its delayed re-poll proceeds only
        /// if its captured value is still current. Example: a cycling chain holds generation 3 and
        /// the user presses update, making it 4. The generation-3 task wakes, sees 4 and returns,
        /// so two chains never run side by side.
        /// </summary>
        private int _pollGeneration;

        public PowerGraphModel fullPowerGraphModel;
        private PowerGraphModel _phaseAPowerGraphModel;
        private PowerGraphModel _phaseBPowerGraphModel;
        private PowerGraphModel _phaseCPowerGraphModel;
        private bool _needApplyTransformation;

        /// <summary>
        /// Chart input from the latest UI update. SaveReport refuses to run while it is null.
        /// </summary>
        private ChartInputData _lastInput;

        /// <summary>
        /// Assigned in the read callback before the UI update is dispatched, even when the reading
        /// is not OK. SaveReport checks IsOk before using it.
        /// </summary>
        private NetworkStateModel _lastNetworkStateModel;
        private NetworkSettingsPassportData networkSettingsPassportData;

        public NetworkSettingsViewModel()
        {
            // Builds the four power graphs from the initial Model so the bindings have objects
            // before any reading arrives.
            UpdateGraph();
            SaveCommand = new RelayCommand(SaveReport);
            UpdateCommand = new RelayCommand(Update);
        }

        public NetworkSettingsPassportData NetworkSettingsPassportData
        {
            get => networkSettingsPassportData;
            set => Set(() => NetworkSettingsPassportData, ref networkSettingsPassportData, value);
        }

        public PowerGraphModel PhaseAPowerGraphModel
        {
            get => _phaseAPowerGraphModel;
            set => Set(() => PhaseAPowerGraphModel, ref _phaseAPowerGraphModel, value);
        }

        public PowerGraphModel PhaseBPowerGraphModel
        {
            get => _phaseBPowerGraphModel;
            set => Set(() => PhaseBPowerGraphModel, ref _phaseBPowerGraphModel, value);
        }

        public PowerGraphModel PhaseCPowerGraphModel
        {
            get => _phaseCPowerGraphModel;
            set => Set(() => PhaseCPowerGraphModel, ref _phaseCPowerGraphModel, value);
        }


        public PowerGraphModel FullPowerGraphModel
        {
            get => fullPowerGraphModel;
            set => Set(() => FullPowerGraphModel, ref fullPowerGraphModel, value);
        }

        public bool CycleFlag
        {
            get => _cycleFlag;
            // Setting true starts a read at once. Setting false does not cancel a pending read,
            // but the chain stops because the delayed task checks CycleFlag. The delayed task also
            // writes false here from a background thread when a reading is not OK.
            set
            {
                Set(() => CycleFlag, ref _cycleFlag, value);
                if (value) UpdateValues();
            }
        }

        public NetworkSettingsModel Model
        {
            get => _model;
            set => Set(() => Model, ref _model, value);
        }

        public NetworkVectorGraphModel NetworkVector
        {
            get => _networkVectorVm;
            set => Set(() => NetworkVector, ref _networkVectorVm, value);
        }

        public string NetworkParametersTitle
        {
            // Each title is looked up in AppTranslator's table on every get, keyed by the Russian
            // source text and the current language key.
            get => (string)AppTranslator.AllTranslatedContent["Параметры сети"][AppTranslator.LanguageKey] + ':';
        }

        public string CicleUpdateTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Обновлять циклично"][AppTranslator.LanguageKey];
        }

        public string ApplyTransformationTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Применять коэффициенты трансформации"][AppTranslator.LanguageKey];
        }

        public string MeasurandTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Измеряемая величина"][AppTranslator.LanguageKey];
        }

        public string ValueTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Значение"][AppTranslator.LanguageKey];
        }

        public string SerialNumberTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Серийный номер"][AppTranslator.LanguageKey] + ':';
        }

        public string MeterTypeTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Тип счетчика"][AppTranslator.LanguageKey] + ':';
        }

        public string VectorDiagramTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Векторная диаграмма токов и напряжений"][AppTranslator.LanguageKey];
        }

        public string ReadFromMeterTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Считать из прибора"][AppTranslator.LanguageKey];
        }

        public string SaveReportTitle
        {
            get => (string)AppTranslator.AllTranslatedContent["Сохранить отчет"][AppTranslator.LanguageKey];
        }

        public RelayCommand UpdateCommand { get; set; }

        public RelayCommand SaveCommand { get; set; }

        public bool NeedApplyTransformation
        {
            get => _needApplyTransformation;
            set => Set(() => NeedApplyTransformation, ref _needApplyTransformation, value);
        }

        private void SaveReport()
        {
            // Exports only after a successful reading whose chart input was also built.
            if (_lastNetworkStateModel == null ||
                !_lastNetworkStateModel.IsOk ||
                Model == null ||
                _lastInput == null) return;

            // The export runs on the UI thread because it creates and renders WPF elements and
            // shows a modal dialog.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                try
                {
                    // Vectors are recomputed from the stored input, using the meter version of the
                    // same reading.
                    var vectorModel = _lastInput.GetModel(_lastNetworkStateModel.MeterVersion);

                    var data = Model.GetStringValues();

                    // The template workbook comes from an embedded resource. The sheet names
                    // passed to GetSheet must match the template's sheets.
                    var stream = new MemoryStream(Resources.NetworkReport);
                    var wb = new HSSFWorkbook(stream);
                    var sheet = wb.GetSheet("Параметры сети");
                    ExcelHelper.PasteText(sheet, data, 0);

                    sheet = wb.GetSheet("Общие данные");
                    // Passport entries become two-column rows of key and value.
                    ExcelHelper.PasteText(sheet, _lastNetworkStateModel.PassportData.GetDictionary().Select(pair => new string[] { pair.Key, pair.Value }).ToArray(), 0);

                    // The pasted picture is produced by DrawVectorChart from the same input and
                    // vectors used for the sheet.
                    ExcelHelper.PasteImage(wb, "Параметры сети", () =>
                    {
                        return DrawVectorChart(_lastInput, vectorModel);
                    }, 3, 1, 9, 19);

                    // The template stream is released only after the workbook has been read and
                    // the image pasted.
                    stream.Dispose();

                    // The workbook is written into a separate stream and rewound. Its bytes are
                    // held before the dialog opens, so the workbook can be closed first.
                    var ms = new MemoryStream();
                    wb.Write(ms);
                    ms.Position = 0;
                    wb.Close();

                    SaveFileDialog dialog = new SaveFileDialog
                    {
                        FileName = "Параметры сети " + _lastNetworkStateModel.PassportData.GetSerial(),
                        DefaultExt = ".xls",
                        Filter = "(.xls)|*.xls"
                    };

                    var result = dialog.ShowDialog();

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        var filePath = dialog.FileName;
                        File.WriteAllBytes(filePath, ms.ToArray());
                        // Opens the saved file with the shell's default handler for its extension.
                        Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
                    }

                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Renders an off-screen NetworkVectorGraph bound to a fresh NetworkVectorGraphModel, so
        /// the on-screen NetworkVector is left untouched. It forces layout at 500 by 500, strips
        /// the axis labels and returns PNG bytes.
        /// </summary>
        private byte[] DrawVectorChart(ChartInputData input, IEnumerable<Vector> models)
        {
           var view = new NetworkVectorGraph
            {
                Width = 500,
                Height = 500,
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255))
            };
            view.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            view.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            view.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
            view.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;

            var graphModel = new NetworkVectorGraphModel();
            graphModel.CreateChart(models);
            view.DataContext = graphModel;

            view.RenderSize = new Size(500, 500);
            // Layout must run before the search so the CartesianChart exists in the tree. First
            // throws if the view holds none.
            view.UpdateLayout();
            var chart = view.FindLogicalChildren<CartesianChart>().First();

            chart.Height = 370;

            // A font size of 1 and empty label formatters remove the axis labels from the image.
            chart.FontSize = 1;
            chart.AxisX.First().LabelFormatter = d => "";
            chart.AxisY.First().LabelFormatter = d => "";

            // The Viewbox host is measured and arranged so the view gets real ActualWidth and
            // ActualHeight values. Without layout, EncodeVisual would size the bitmap from zeros.
            var specialBox = new Viewbox
            {
                Child = view
            };

            specialBox.Measure(new Size(500, 500));
            specialBox.Arrange(new Rect(new Point(0, 0), new Size(500, 500)));
            specialBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            specialBox.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;


            // The chart redraw is forced before the final layout pass, so the rendered image shows
            // the plotted vectors.
            chart.Update(true, true);
            specialBox.UpdateLayout();

            return SaveToPng(view);
        }

        byte[] EncodeVisual(FrameworkElement visual, BitmapEncoder encoder)
        {
            // At 96 dpi one pixel equals one device-independent unit, so a 500 by 500 view gives a
            // 500 by 500 bitmap with premultiplied alpha.
            var b = new RenderTargetBitmap((int)visual.ActualWidth, (int)visual.ActualHeight, 96, 96, PixelFormats.Pbgra32);

            b.Render(visual);
            var frame = BitmapFrame.Create(b);
            encoder.Frames.Add(frame);

            var stream = new MemoryStream();
            encoder.Save(stream);
            var image = stream.ToArray();
            stream.Dispose();
            return image;
        }

        byte[] SaveToPng(FrameworkElement visual)
        {
            var encoder = new PngBitmapEncoder();
            return EncodeVisual(visual, encoder);
        }

        /// <summary>
        /// Measures with unlimited space, arranges at the desired size, then renders at the scaled
        /// size. Example: resolution 300 gives scale 3.125, so a 200 by 100 element becomes 625 by
        /// 312 pixels at 300 dpi, because 312.5 is truncated.
        /// </summary>
        public static RenderTargetBitmap ConvertToBitmap(System.Windows.UIElement uiElement, double resolution)
        {
            double scale = resolution / 96d; // 96 device-independent pixels per inch, so the desired resolution divided by 96 gives the scaling factor

            uiElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var desiredSize = uiElement.DesiredSize;

            var rect = new Rect(desiredSize);
            uiElement.Arrange(rect);

            var bitmap = new RenderTargetBitmap((int)(scale * rect.Width), (int)(scale * rect.Height), scale * 96d, scale * 96d, PixelFormats.Default);

            bitmap.Render(uiElement);

            return bitmap;
        }

        /// <summary>
        /// Handler for UpdateCommand. It starts a single read, which also supersedes any running
        /// cycle chain through the generation counter.
        /// </summary>
        private void Update()
        {
            UpdateValues();
        }

        private void UpdateValues()
        {
            var generation = Interlocked.Increment(ref _pollGeneration);
            DlmsManager.Instance.ReadNetworkSettings(value =>
            {
                // Stored before the UI dispatch, so SaveReport sees the newest reading even if
                // building the models fails.
                _lastNetworkStateModel = value;

                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    try
                    {
                        // When the checkbox is on, transformation coefficients are applied to the
                        // reading before any model is built from it.
                        if (NeedApplyTransformation) value?.ApplyTranformation();

                        // With no current meter the device is treated as three-phase.
                        var isSinglePhaseDevice = DlmsManager.Instance.CurrentMeter != null && DlmsManager.Instance.CurrentMeter.IsSinglePhase;
                        var model = new NetworkSettingsModel(value, isSinglePhaseDevice);

                        NetworkSettingsPassportData = new NetworkSettingsPassportData(_lastNetworkStateModel.PassportData);

                        Model = model;

                        var vectorModel = new ChartInputData(model);
                        _lastInput = vectorModel;

                        // The vector chart and the power graphs are rebuilt only after Model has
                        // been replaced, because UpdateGraph reads from Model.
                        NetworkVector.CreateChart(vectorModel.GetModel(value.MeterVersion));
                        UpdateGraph();
                    }
                    catch (Exception)
                    {
                    }
                });

                // Runs on the thread pool, so the 700 ms wait does not block the UI and falls
                // between one read's callback and the next request.
                new Task(() =>
                {
                    try
                    {
                        Thread.Sleep(700);
                        // Stops here if a newer UpdateValues call has started since this read was
                        // requested.
                        if (generation != Volatile.Read(ref _pollGeneration)) return;
                        // Continues the chain only while cycling is on and the reading succeeded.
                        // Otherwise it clears CycleFlag, which also unticks cycling in the view.
                        if (CycleFlag && value.IsOk) UpdateValues();
                        else CycleFlag = false;
                    }
                    catch (Exception)
                    {
                    }
                }).Start();
            });
        }

        /// <summary>
        /// Each graph takes that phase's power coefficient and whether its reactive power is
        /// negative. Example: PhaseB reactive power of -2.5 passes true. The summary graph gets an
        /// empty label, and the phase graphs get "a", "b" and "c".
        /// </summary>
        public void UpdateGraph()
        {
            FullPowerGraphModel =
                new PowerGraphModel(Model.PowerCoefficient.Summ,
                    Model.ReactivePower.Summ < 0,
                    "",
                    (string)AppTranslator.AllTranslatedContent["Диаграмма полной мощности"][AppTranslator.LanguageKey]);

            PhaseAPowerGraphModel = new PowerGraphModel(Model.PowerCoefficient.PhaseA,
                Model.ReactivePower.PhaseA < 0,
                "a",
                (string)AppTranslator.AllTranslatedContent["Диаграмма мощности по фазе A"][AppTranslator.LanguageKey]);

            PhaseBPowerGraphModel = new PowerGraphModel(Model.PowerCoefficient.PhaseB,
                Model.ReactivePower.PhaseB < 0,
                "b",
                (string)AppTranslator.AllTranslatedContent["Диаграмма мощности по фазе B"][AppTranslator.LanguageKey]);

            PhaseCPowerGraphModel = new PowerGraphModel(Model.PowerCoefficient.PhaseC,
                Model.ReactivePower.PhaseC < 0,
                "c",
                (string)AppTranslator.AllTranslatedContent["Диаграмма мощности по фазе C"][AppTranslator.LanguageKey]);
        }

        /// <summary>
        /// Copies only the vector chart, the model and the power graphs from another instance.
        /// CycleFlag, NeedApplyTransformation, the passport data, _lastNetworkStateModel and
        /// _lastInput keep this instance's values, and SaveReport depends on the last two.
        /// </summary>
        public void RestoreState(object value)
        {
            if (value is NetworkSettingsViewModel networkSettingsViewModel)
            {
                NetworkVector = networkSettingsViewModel.NetworkVector;
                Model = networkSettingsViewModel.Model;
                FullPowerGraphModel = networkSettingsViewModel.FullPowerGraphModel;
                FullPowerGraphModel = networkSettingsViewModel.FullPowerGraphModel;
                PhaseCPowerGraphModel = networkSettingsViewModel.PhaseCPowerGraphModel;
                PhaseBPowerGraphModel = networkSettingsViewModel.PhaseBPowerGraphModel;
                PhaseAPowerGraphModel = networkSettingsViewModel.PhaseAPowerGraphModel;
            }
        }
    }
}
