/*
 * Models a straight line y = K·x + B for constructions on WPF Points: intersections,
 * perpendiculars and points at a given distance. A vertical line cannot be written in that form,
 * so the two-point constructor sets _isVertical and stores the line's x-coordinate in B. Every
 * method checks that flag first.
 */
using System;
using System.Windows;

namespace Meter_Config.Models
{
    public class LineFunction
    {
        public LineFunction(double k, double b)
        {
            K = k;
            B = b;
        }
        public LineFunction(Point firstPoint, Point secondPoint)
        {
            // X values that are exactly equal mark a vertical line. Otherwise, for (0,1) and
            // (2,5), K = 4/2 = 2 and B = 1 - 2·0 = 1.
            if (Equals(secondPoint.X, firstPoint.X))
            {
                B = secondPoint.X;
                K = 0;
                _isVertical = true;
            }
            else
            {
                K = (secondPoint.Y - firstPoint.Y) / (secondPoint.X - firstPoint.X);
                B = firstPoint.Y - K * firstPoint.X;
            }
        }
        private bool _isVertical;
        public double K { get; set; }
        public double B { get; set; }
        public double GetY(double x)
        {
            return K * x + B;
        }
        public Point FindCrossPoint(LineFunction func)
        {
            if (_isVertical)
                return new Point(B, func.GetY(B));
            if (func._isVertical)
                return new Point(func.B, GetY(func.B));
            // Solves K·x + B = K'·x + B'. For y = 2x + 1 and y = -x + 4, x = 3/3 = 1, so the point
            // is (1,3).
            double XCoord = (func.B - this.B) / (this.K - func.K);
            return new Point(XCoord, K * XCoord + B);
        }
        public LineFunction FindPerperndecularFromPoint(Point endPoint)
        {
            if (_isVertical)
                return new LineFunction(0, endPoint.Y);
            Point A = new Point(0, GetY(0));
            Point B = new Point(1, GetY(1));
            // C is the foot of the perpendicular from endPoint onto this line, found along the
            // normal of A→B. For y = 0 and endPoint (3,2), u = -2 and C = (3,0), so the
            // constructor yields the vertical line x = 3.
            double u = ((B.Y - A.Y) * (endPoint.X - A.X) - (B.X - A.X) * (endPoint.Y - A.Y)) / (Math.Pow(B.Y - A.Y, 2) + Math.Pow(B.X - A.X, 2));

            Point C = new Point(endPoint.X - u * (B.Y - A.Y), endPoint.Y + u * (B.X - A.X));
            return new LineFunction(C, endPoint);
        }

        public Point FromLineWidthLenght(Point point, double length, Vector v)
        {
            if (_isVertical)
            {
                v.Normalize();
                Point upPoint = new Point(B, point.Y + length);
                Point downPoint = new Point(B, point.Y - length);
                if (CalculateDiffernce(v, new Vector(0, 1)) < CalculateDiffernce(v, new Vector(0, -1)))
                    return upPoint;
                return downPoint;
            }
            // Substituting y = K·x + B into the circle of radius length around point gives a
            // quadratic with roots (b ± √c)/a. For K = 0, B = 0, point (0,0) and length 2, those
            // roots are x = -2 and x = 2.
            double a = Math.Pow(K, 2) + 1;
            double b = point.X - B * K + K * point.Y;
            double c = Math.Pow(length, 2) * Math.Pow(K, 2) + Math.Pow(length, 2) - Math.Pow(B, 2) - 2 * B * K * point.X + 2 * B * point.Y - Math.Pow(K, 2) * Math.Pow(point.X, 2) + 2 * K * point.X * point.Y - (point.Y * point.Y);
            // Vector is a struct, so normalising changes only this local copy.
            v.Normalize();
            double firstX = (b - Math.Sqrt(c)) / a;
            Point firstPoint = new Point(firstX, GetY(firstX));
            Vector firstVector = firstPoint - point;
            firstVector.Normalize();
            double firsrtD = CalculateDiffernce(v, firstVector);

            double secondX = (b + Math.Sqrt(c)) / a;
            Point secondPoint = new Point(secondX, GetY(secondX));
            Vector secondVector = secondPoint - point;
            secondVector.Normalize();
            double secondD = CalculateDiffernce(v, secondVector);
            // Keeps the candidate whose unit direction from point is closer to v by summed
            // absolute component differences. With v = (1,0), the example above gives differences
            // 2 and 0, so it returns (2,0).
            if (firsrtD < secondD)
                return firstPoint;
            return secondPoint;
        }

        private double CalculateDiffernce(Vector first, Vector second)
        {
            return Math.Abs(first.X - second.X) + Math.Abs(first.Y - second.Y);
        }
    }
}
