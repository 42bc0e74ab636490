/*
 * Builds a LiveCharts series collection that draws each input vector as an arrow from the origin.
 * A shared mapper turns each vector's magnitude and angle in degrees into Cartesian X and Y. Each
 * vector yields two line series: a thick shaft from the origin to the tip, and a single tip point
 * drawn with a rotated arrowhead geometry. The constructor fills the chart from ChartInputData's
 * model for a null argument. Later calls to CreateChart replace Series as a whole.
 */
using GalaSoft.MvvmLight;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using Meter_Config.Managers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Meter_Config.ViewModel
{
    public class NetworkVectorGraphModel : ObservableObject
    {
        private SeriesCollection _series;
        public SeriesCollection Series
        {
            get => _series;
            set => Set(() => Series, ref _series, value);
        }

        /// <summary>
        /// Returns an empty string for every value, so any axis labels using this formatter show no
        /// text.
        /// </summary>
        public Func<double, string> Formatter { get; set; } = v => "";

        public NetworkVectorGraphModel()
        {
            CreateChart(new ChartInputData().GetModel(null));
        }

        /// <summary>
        /// Converts degrees to radians; for example 90 gives π/2, about 1.5708.
        /// </summary>
        private static double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        public void CreateChart(IEnumerable<Vector> models)
        {
            // Example: Value 2 at Angle 90 maps to X = cos(π/2)·2 ≈ 0 and Y = sin(π/2)·2 = 2.
            var mapper = Mappers.Xy<Vector>()
                .X(dayModel => Math.Cos(DegreeToRadian(dayModel.Angle)) * dayModel.Value)
                .Y(dayModel => Math.Sin(DegreeToRadian(dayModel.Angle)) * dayModel.Value);

            var viNextCollection = new SeriesCollection(mapper);

            foreach (var model in models)
            {
                // Any exception while building one vector is swallowed and the loop moves on, so
                // that vector is skipped or keeps only its shaft if the second Add did not run.
                try
                {
                    // Infinite magnitudes are set to zero on the input object itself, so the
                    // caller's vector is changed too and its arrow collapses to the origin.
                    if (model.Value == double.NegativeInfinity ||
                        model.Value == double.PositiveInfinity) model.Value = 0;


                    // Intersecting the triangle with itself yields the same triangle with the
                    // transform applied. The 8×8 arrowhead, pointing along +X, is thus rotated by
                    // minus the vector's angle.
                    var geometry = Geometry.Combine(Geometry.Parse("M 0 0 L 8 4 L 0 8"),
                        Geometry.Parse("M 0 0 L 8 4 L 0 8"), GeometryCombineMode.Intersect,
                        new System.Windows.Media.RotateTransform(-model.Angle));

                    viNextCollection.Add(new LineSeries                       //first series
                    {
                        Values = new ChartValues<Vector>()
                        {
                            new Vector(){
                                // A zero-length point maps to (0,0) whatever its angle, so this is
                                // the shaft's start at the origin.
                                Value = 0,
                                Angle = 30
                            },
                            new Vector(){
                                Value = model.Value,
                                Angle = model.Angle

                            }
                        },
                        Fill = Brushes.Transparent,
                        Stroke = model.Color,
                        StrokeThickness = 3,
                        PointGeometrySize = 0,
                        PointGeometry = null
                    });

                    viNextCollection.Add(new LineSeries
                    {
                        Values = new ChartValues<Vector>()
                        {
                            new Vector(){
                                // The lone tip point carries the arrowhead marker; its own series
                                // keeps the shaft free of point markers.
                                Value = model.Value,
                                Angle = model.Angle,
                            }
                        },
                        Fill = Brushes.Transparent,
                        Stroke = model.Color,
                        StrokeThickness = 3,
                        PointGeometrySize = 15,
                        PointGeometry = geometry
                    });
                }
                catch (Exception)
                {
                }
            }

            // Assigning a new collection rather than editing the old one raises one change
            // notification for the whole chart.
            Series = viNextCollection;
        }
    }
}
