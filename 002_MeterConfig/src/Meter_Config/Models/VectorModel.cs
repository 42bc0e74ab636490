/*
 * Describes one arrow for drawing on a canvas: a shaft from First to Second, two arrowhead points,
 * a label position, brushes and visibility flags, all raising change notifications. The main
 * constructor computes these at once. It parses hex colour strings into brushes and builds the
 * arrowhead by rotating a short back-pointing vector to either side of the tip. It places the
 * label at the shaft's midpoint or beside the tip. Arrows shorter than the head are collapsed. The
 * parameterless constructor is used by JSON deserialization.
 */
using GalaSoft.MvvmLight;
using Meter_Config.Utils;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Media;

namespace Meter_Config.Models
{
    [JsonObject(MemberSerialization.OptOut)]
    public class VectorModel : ObservableObject
    {
        private Point _first;
        private Point _second;
        private Point _arrowLeft;
        private Point _arrowRight;
        private Visibility _arrowVisibility;
        private Visibility _canvasVisibility = Visibility.Visible;
        private Point _textCoordinates;
        private string _text;
        /// <summary>
        /// Arrowhead side length in canvas units, and the full opening angle in degrees; each side
        /// lies at half this angle from the shaft.
        /// </summary>
        private const double arrowHeight = 12;
        private const double arrowAngle = 30;

        public Point First
        {
            get
            {
                return _first;
            }

            set
            {
                Set(ref _first, value);
            }
        }
        public Point Second
        {
            get
            {
                return _second;
            }

            set
            {
                Set(ref _second, value);
            }
        }
        public Point ArrowLeft
        {
            get
            {
                return _arrowLeft;
            }

            set
            {
                Set(ref _arrowLeft, value);
            }
        }
        public Point ArrowRight
        {
            get
            {
                return _arrowRight;
            }

            set
            {
                Set(ref _arrowRight, value);
            }
        }
        public Visibility ArrowVisibility
        {
            get
            {
                return _arrowVisibility;
            }

            set
            {
                Set(ref _arrowVisibility, value);
            }
        }
        public Visibility CanvasVisibility
        {
            get
            {
                return _canvasVisibility;
            }

            set
            {
                Set(ref _canvasVisibility, value);
            }
        }
        public Point TextCoordinates
        {
            get
            {
                return _textCoordinates;
            }

            set
            {
                Set(ref _textCoordinates, value);
            }
        }
        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                Set(ref _text, value);
            }
        }

        public SolidColorBrush Color { get; set; }
        public SolidColorBrush TextColor { get; set; }

        [JsonConstructor]
        public VectorModel()
        {
        }

        public VectorModel(Point firstPoint, Point secondPoint, string color = "#000000", string text = "", Visibility arrowVisibility = Visibility.Visible, bool UseSameColor = false, bool textCenter = false)
        {
            First = firstPoint;
            Second = secondPoint;
            // ColorConverter parses strings such as "#EB1111" and throws on text it cannot parse.
            // With UseSameColor, the text shares this same brush instance.
            Color = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            TextColor = UseSameColor ? Color : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
            ArrowVisibility = arrowVisibility;
            Matrix matr = new Matrix();

            // Unit vector from the tip back toward the start, scaled to arrowHeight; for a shaft
            // from (70,70) to (140,70) it is (-12,0).
            Vector toSubt = First - Second;
            toSubt.Normalize();
            toSubt *= arrowHeight;
            // Matrix rotations accumulate: +15° and then -30° leave the matrix at -15°, so the two
            // sides sit symmetric around the shaft. For (-12,0) at tip (140,70), ArrowLeft lands
            // near (128.4, 66.9) and ArrowRight near (128.4, 73.1).
            matr.Rotate(arrowAngle / 2);
            ArrowLeft = Second + toSubt * matr;
            matr.Rotate(- arrowAngle);
            ArrowRight = Second + toSubt * matr;
            if (textCenter)
            {
                // Centred labels are shifted 25 units up and left from the midpoint. For P from
                // (70,70) to (105,70), that gives (62.5,45).
                TextCoordinates = new Point(0.5 * (Second.X + First.X) - 25, 0.5 * (Second.Y + First.Y) - 25);
            }
            else
            {
                // Otherwise the label sits 5 units horizontally back from the tip and keeps the
                // tip's Y. A zero-length arrow has no direction, so TextCoordinates stays at its
                // default (0,0).
                if (!First.Equals(Second))
                {
                    Vector offset = First - Second;
                    offset.Normalize();
                    TextCoordinates = new Point(Second.X + offset.X * 5, Second.Y);
                }
            }
            Text = text;
            // Shafts shorter than the 12-unit head hide the whole canvas. This includes
            // zero-length arrows such as Q when cos is ±1, since its length is then 0.
            if ((secondPoint - firstPoint).Length < arrowHeight)
                CanvasVisibility = Visibility.Collapsed;
        }


    }
}
