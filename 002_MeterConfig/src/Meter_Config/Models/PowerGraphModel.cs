/*
 * Builds the S, P and Q arrows of one phase from its power factor, on a 140-unit square canvas
 * centred at (70,70). The constructor converts cos to an angle with arccos. VectorHelper rotates a
 * horizontal 70-unit reference arrow by that angle to give S. P is then laid along the horizontal
 * axis and Q along the vertical, forming a right triangle. When cos is null or a step throws,
 * ArrowVisibility is hidden. The parameterless constructor serves JSON deserialization.
 */
using GalaSoft.MvvmLight;
using Meter_Config.Utils;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace Meter_Config.Models
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PowerGraphModel : ObservableObject
    {
        private Visibility arrowVisibility = Visibility.Hidden;
        public Visibility ArrowVisibility
        {
            get
            {
                return arrowVisibility;
            }

            set
            {
                Set(ref arrowVisibility, value);
            }
        }
        private VectorModel summVectorModel;
        public VectorModel SummVectorModel
        {
            get
            {
                return summVectorModel;
            }
            set
            {
                Set(ref summVectorModel, value);
            }
        }
        private VectorModel pVectorModel;
        public VectorModel PVectorModel
        {
            get
            {
                return pVectorModel;
            }

            set
            {
                Set(ref pVectorModel, value);
            }
        }
        private VectorModel qVectorModel;
        public VectorModel QVectorModel
        {
            get
            {
                return qVectorModel;
            }
            set
            {
                Set(ref qVectorModel, value);
            }
        }

        public string Title { get; set; }
        private double transform = -45;
        private double? powerCoeff;
        private double? powerValue;
        [JsonConstructor]
        public PowerGraphModel()
        {
        }

        public PowerGraphModel(double? cos, bool reverse, string phase, string title)
        {
            int size = 140;
            // size / 2 is integer division, and 140 keeps it exact at 70.
            Point center = new Point(size / 2,size / 2);
            Title = title;
            // reverse sets the sign of both the S rotation angle and Q's vertical direction. With
            // false (-1), Q ends above the centre on screen, at a smaller Y.
            int multp = reverse ? 1 : -1;
            if (cos != null)
            {
                try
                {
                    ArrowVisibility = Visibility.Visible;
                    // For example, cos = 0.5 gives Acos = π/3, which is 60°, and with multp -1
                    // this becomes -60.
                    double angle = multp * RadianToDegree(Math.Acos(cos.Value));
                    // Reference arrow from the centre to the right edge (140,70), with length 70
                    // and angle zero. S is this arrow rotated.
                    VectorModel originalModel = new VectorModel(center, new Point(size, size/ 2), "#000000");
                    SummVectorModel = VectorHelper.RotareVectorModel(originalModel, angle, center, "#66D245",$"S{phase}", true);
                    // P ends at x = 70 + cos·70, so cos = 0.5 gives (105,70), the horizontal
                    // projection of S.
                    PVectorModel = new VectorModel(center, new Point(size / 2 + cos.Value *size / 2 , size / 2), "#EB1111", $"P{phase}", UseSameColor: true, textCenter:true);
                    // Q's length is sqrt(70² − (cos·70)²), which completes the right triangle. For
                    // cos = 0.5 that is about 60.6, so with multp -1 Q ends near (70, 9.4).
                    QVectorModel = new VectorModel(center, new Point(size / 2, size / 2 + multp * Math.Sqrt(Math.Pow(size / 2, 2) - Math.Pow(cos.Value * (size / 2), 2))), "#1C8FF3", $"Q{phase}", UseSameColor: true, textCenter: true);
                }
                catch (Exception)
                {
                    ArrowVisibility = Visibility.Hidden;
                }
            }
            else
                ArrowVisibility = Visibility.Hidden;
        }

        private double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }


    }
}
