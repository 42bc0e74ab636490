using System;
using System.Numerics;

namespace DLMSClient.Net
{
    /// <summary>
    /// Число с фиксированной точкой: Integer * 10^Offset, выводится с Accuracy знаками после запятой
    /// </summary>
    public class FractionalNumber
    {
        public FractionalNumber(long integer, long offset, long accuracy)
        {
            Integer = integer;
            Offset = offset;
            Accuracy = accuracy;
        }

        public FractionalNumber(long value, long accuracy) : this(value, 0, accuracy) { }

        public long Integer { get; }

        public long Offset { get; }

        public long Accuracy { get; }

        public double DoubleValue => Integer * Math.Pow(10, Offset);

        public static FractionalNumber operator +(FractionalNumber a, FractionalNumber b)
        {
            if (a == null || b == null) return null;
            var offset = Math.Min(a.Offset, b.Offset);
            return new FractionalNumber(a.Integer * Pow10(a.Offset - offset) + b.Integer * Pow10(b.Offset - offset), offset, Math.Max(a.Accuracy, b.Accuracy));
        }

        public static FractionalNumber operator *(FractionalNumber a, FractionalNumber b)
        {
            if (a == null || b == null) return null;
            return new FractionalNumber(a.Integer * b.Integer, a.Offset + b.Offset, Math.Max(a.Accuracy, b.Accuracy));
        }

        public static FractionalNumber operator /(FractionalNumber a, FractionalNumber b)
        {
            if (a == null || b == null) return null;
            var accuracy = Math.Max(a.Accuracy, b.Accuracy);
            var shift = (int)(a.Offset - b.Offset + accuracy);
            var numerator = a.Integer * BigInteger.Pow(10, Math.Max(shift, 0));
            var denominator = b.Integer * BigInteger.Pow(10, Math.Max(-shift, 0));
            return new FractionalNumber((long)(numerator / denominator), -accuracy, accuracy);
        }

        public static FractionalNumber Parse(string text, int accuracy)
        {
            var value = decimal.Parse(text);
            return new FractionalNumber((long)Math.Round(value * (decimal)Pow10(accuracy)), -accuracy, accuracy);
        }

        public override string ToString()
        {
            var value = Offset >= 0 ? Integer * (decimal)Pow10(Offset) : Integer / (decimal)Pow10(-Offset);
            return value.ToString("F" + Accuracy);
        }

        private static long Pow10(long power)
        {
            return (long)BigInteger.Pow(10, (int)power);
        }
    }
}
