/*
 * NPOI extension methods for filling spreadsheet templates. They replace whole-cell text
 * placeholders, write a grid of strings from a given row, and insert a PNG image over a cell
 * range. They change the sheet or workbook in memory only and leave saving to the caller.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meter_Config.ViewModel
{
    public static class ExcelHelper
    {

        /// <summary>
        /// Replaces only string cells whose entire text equals key, compared case-sensitively. A
        /// placeholder inside longer text, or in a numeric or formula cell, is left as is.
        /// </summary>
        public static void ReplaceText(this ISheet sheet, string key, string value)
        {
            var rows = sheet.GetEnumerator();
            while (rows.MoveNext())
            {
                IRow currentRow = (IRow)rows.Current;
                foreach (var cell in currentRow)
                {
                    if (cell.CellType == CellType.String)
                    {
                        if (cell.StringCellValue.Equals(key))
                        {
                            cell.SetCellValue(value);
                        }
                    }
                }
            }
            rows.Reset();
        }

        /// <summary>
        /// Replaces all keys in one pass, checking each cell once against its original text. A
        /// replacement value that is itself a key is therefore not replaced again.
        /// </summary>
        public static void ReplaceText(this ISheet sheet, Dictionary<string,string> values)
        {
            var rows = sheet.GetEnumerator();
            while (rows.MoveNext())
            {
                IRow currentRow = (IRow)rows.Current;
                foreach (var cell in currentRow)
                {
                    if (cell.CellType == CellType.String)
                    { 
                        if (values.ContainsKey(cell.StringCellValue))
                        {
                            cell.SetCellValue(values[cell.StringCellValue]);
                        }
                    }
                }
            }
            rows.Reset();
        }

        /// <summary>
        /// The workbook must be an HSSF workbook and page must name an existing sheet; otherwise a
        /// cast or lookup yields null and a later call throws. imageFunc must return PNG bytes, and
        /// the anchor takes zero-based column and row indexes.
        /// </summary>
        public static void PasteImage(this IWorkbook workbook, string page, Func<byte[]> imageFunc, int col1, int row1, int col2, int row2)
        {
            ISheet sheet = workbook.GetSheet(page);

            HSSFCreationHelper helper = workbook.GetCreationHelper() as HSSFCreationHelper;
            byte[] imageBuffer = imageFunc.Invoke();
            int pictureIdex = workbook.AddPicture(imageBuffer, NPOI.SS.UserModel.PictureType.PNG);

            var drawing = sheet.CreateDrawingPatriarch();
            //Add a picture shape
            var anchor = helper.CreateClientAnchor() as HSSFClientAnchor;
            anchor.Col1 = col1;
            anchor.Row1 = row1;
            anchor.Col2 = col2;
            anchor.Row2 = row2;
            //Create a picture

            var picture = drawing.CreatePicture(anchor, pictureIdex) as HSSFPicture;
            picture.Resize(1.0, 1.0);
        }

        /// <summary>
        /// values[0] goes to row rowSkipCount, values[1] to the next row, and so on; for example,
        /// rowSkipCount 2 with three arrays writes rows 2 to 4. Rows may differ in length, and each
        /// row's cells are written as strings starting at column 0.
        /// </summary>
        public static void PasteText(this ISheet sheet, string[][] values, int rowSkipCount)
        {
            for (int rowNo = rowSkipCount; rowNo < values.Count() + rowSkipCount; rowNo++)
            {
                IRow createRow = sheet.CreateRow(rowNo);
                string[] rowData = values[rowNo - rowSkipCount];
                for (int columnNo = 0; columnNo < rowData.Count(); columnNo++)
                {
                    ICell createCell = createRow.CreateCell(columnNo, NPOI.SS.UserModel.CellType.String);
                    createCell.SetCellValue(rowData[columnNo]);
                }
            }
        }
    }
}
