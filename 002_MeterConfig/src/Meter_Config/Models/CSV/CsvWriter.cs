/*
 * Writes text rows to the CSV file at FilePath in UTF-8, replacing any content already there. One
 * overload takes ready-made lines plus a header. The other joins the cells of each row with a
 * delimiter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Meter_Config.Models.CSV
{
    internal class CsvWritter
    {
        public CsvWritter(string filePath)
        {
            FilePath = filePath;
        }
        public string FilePath { get; set; }

        public void CreateCSV(List<string> objects, string tableHeader)
        {
            StringBuilder sb = new StringBuilder(tableHeader + "\r\n");
            foreach (var obj in objects)
            {
                sb.Append($"{obj}\r\n");
            }
            File.WriteAllText(
             FilePath, sb.ToString(), Encoding.UTF8);
        }
        internal void CreateCSV(List<List<string>> data, string delimiter = ";")
        {
            int n = data.Count;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < n; i++)
            {
                // Joining ["a","b"] with the default delimiter gives "a;b". Embedded
                // Environment.NewLine sequences are removed so a cell cannot split its row.
                string line = string.Join(delimiter, data[i]).Replace(Environment.NewLine, "");
                sb.AppendLine(line);
            }
            File.WriteAllText(
             FilePath, sb.ToString(), Encoding.UTF8);
        }
    }
}
