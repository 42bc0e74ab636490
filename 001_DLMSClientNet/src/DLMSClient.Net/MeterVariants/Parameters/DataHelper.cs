using Gurux.DLMS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Статический класт - справочник, который выполняет операции с данными - переводит DLMS данные в понятный вид, и обратно
    /// </summary>
    static class DataHelper
    {
        /// <summary>
        /// Преобразование числа в шестнадцатеричную строку (2 байта) с суффиксом "h"
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string IntToHex(int value)
        {
            string str = value.ToString("X4");
            str = Regex.Replace(str, ".{2}", "$0 ");
            str += "h";
            return str;
        }

        /// <summary>
        /// Функция преобразования адреса устройства в текстовые данные
        /// </summary>
        /// <param name="value"></param>
        /// <param name="needHexChar"></param>
        /// <returns></returns>
        public static string IntToHex(int value, bool needHexChar)
        {
            string str = value.ToString("X8");
            str = Regex.Replace(str, ".{2}", "$0 ");
            if (needHexChar)
                str += "h";
            return str;
        }

        /// <summary>
        /// Функция преобразования побайтового массива [] в строку в шестнадцатеричной системе
        /// </summary>
        /// <param name="ba"></param>
        /// <returns></returns>
        public static string ByteArrayToCRCString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder();
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2} ".ToUpper(), b);
            return hex.ToString();
        }

        /// <summary>
        /// Преобразует строку в шестнадцатеричной системе в побайтовый массив []
        /// </summary>
        /// <param name="hex"> Входная строка в шестнадцатеричной системе </param>
        /// <returns></returns>
        public static byte[] StringToByteArray(string hex)
        {
            string[] byteStrArr = hex.Split(' ');

            var result = new List<byte>();

            foreach (string s in byteStrArr)
                result.Add(System.Convert.ToByte(s, 16));
            return result.ToArray();
        }

        /// <summary>
        /// Функция преобразования побайтового массива [] в строку в шестнадцатеричной системе
        /// </summary>
        /// <param name="ba"> Входной массив [] в шестнадцатеричной системе </param>
        /// <returns></returns>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder();
            hex.Append("0x");
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// DLMS даты
        /// </summary>
        private enum DLMSDate
        {
            YearHigh = 0,
            YearLow = 1,
            Month = 2,
            Day = 3,
            Hour = 5,
            Minute = 6,
            Seconds = 7
        }

        /// <summary>
        /// Преобразовывает строку в DLMS даты в соответствующий тип
        /// </summary>
        /// <param name="hexStr"></param>
        /// <returns></returns>
        public static DateTime? ConverteProductionDate(string hexStr)
        {
            try
            {
                if (hexStr.Length >= 8)
                {
                    var stringarr = StringToByteArray(hexStr);
                    var year = (stringarr[(int)DLMSDate.YearHigh] << 8) | stringarr[(int)DLMSDate.YearLow];
                    var month = stringarr[(int)DLMSDate.Month];
                    var day = stringarr[(int)DLMSDate.Day];
                    var hour = stringarr[(int)DLMSDate.Hour];
                    var min = stringarr[(int)DLMSDate.Minute];
                    var sec = stringarr[(int)DLMSDate.Seconds];
                    return new DateTime(year, month, day, hour, min, sec);
                }
            }
            catch
            {
                return null;
            }

            return null;
        }
    }
}
