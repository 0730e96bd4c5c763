/*
 * Converts between column and row numbers and letter-digit addresses, and maps .NET values to cell
 * text and a cell type.
 */
using System;
using System.Globalization;
using System.Linq;
using Dial.ExcelLibrary.Conversions.Abstractions;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.Conversions.Abstractions
{
    public interface IRepresentationConverter
    {
        string ToExcelAddress(uint columnIndex, uint rowIndex);
        uint ToColumnIndex(string excelAddress, out uint rowIndex);
        string ToCellText<T>(T value, out CellValues cellType);
    }
}

namespace Dial.ExcelLibrary.Conversions
{
    public class RepresentationConverter : IRepresentationConverter
    {
        public string ToExcelAddress(uint columnIndex, uint rowIndex)
        {
            var columnName = "";
            // Bijective base 26 with no zero digit: 27 gives (27-1)%26=0, an A, then (27-1)/26=1
            // gives another A, making AA. Column 0 yields no letters.
            for (; columnIndex > 0; columnIndex = (columnIndex - 1) / 26)
                columnName = (char)('A' + (columnIndex - 1) % 26) + columnName;
            return columnName + rowIndex;
        }

        public uint ToColumnIndex(string excelAddress, out uint rowIndex)
        {
            // The trailing digits are the row. The letters fold back, so AA becomes 1*26+1 = 27.
            var columnName = excelAddress.TrimEnd("0123456789".ToCharArray());
            rowIndex = uint.Parse(excelAddress.Substring(columnName.Length));
            return columnName.Aggregate(0u, (columnIndex, letter) => columnIndex * 26 + letter - 'A' + 1);
        }

        public string ToCellText<T>(T value, out CellValues cellType)
        {
            // Only double, DateTime and bool get their own types, so an int such as 1 is written
            // as the inline string "1". Dates use the sortable yyyy-MM-ddTHH:mm:ss form, booleans
            // become 1 or 0, and other values are written in invariant culture.
            cellType = value is double ? CellValues.Number
                : value is DateTime ? CellValues.Date
                : value is bool ? CellValues.Boolean
                : CellValues.InlineString;
            return value is DateTime date ? date.ToString("s")
                : value is bool flag ? (flag ? "1" : "0")
                : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
