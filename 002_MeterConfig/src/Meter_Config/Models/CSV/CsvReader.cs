/*
 * Loads a delimited text file into memory as a list of rows, each row being the line's fields
 * split on one delimiter character.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Meter_Config.Models.CSV
{
    public class CsvReader
    {
        public static List<List<string>> ReadCSV(string path, char delimiter = ';')
        {
            var items = File.ReadAllLines(path);
            var res = new List<List<string>>();
            foreach (var item in items)
            {
                // Lines are split without regard to quoting, and an empty line becomes a row
                // holding one empty string.
                res.Add(item.Split(delimiter).ToList());
            }
            return res;
        }
    }
}
