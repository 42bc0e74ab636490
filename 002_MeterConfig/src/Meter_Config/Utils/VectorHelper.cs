using Meter_Config.Models;
using System.Windows;
using System.Windows.Media;

namespace Meter_Config.Utils
{
    public static class VectorHelper
    {
        public static VectorModel RotareVectorModel(VectorModel model, double angle, Point center, string color, string text, bool useSameColor)
        {
            Matrix matrix = new Matrix();
            matrix.RotateAt(angle, center.X, center.Y);
            return new VectorModel(matrix.Transform(model.First), matrix.Transform(model.Second), color, text, model.ArrowVisibility, useSameColor);
        }
    }
}
