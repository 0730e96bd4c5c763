/*
 * Counts rows and finds or inserts a row in the current sheet, keeping rows in ascending index
 * order.
 */
using System.Linq;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating.Abstractions;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.RowOperating.Abstractions
{
    public interface IRowOperator
    {
        int GetRowsCount(ExcelLibraryModel excelLibraryModel);
        Row GetOrCreateRow(uint rowIndex, ExcelLibraryModel excelLibraryModel);
    }
}

namespace Dial.ExcelLibrary.RowOperating
{
    public class RowOperator : IRowOperator
    {
        public int GetRowsCount(ExcelLibraryModel excelLibraryModel)
            => (int)(excelLibraryModel.SheetData.Elements<Row>().LastOrDefault(r => r.HasChildren)?.RowIndex.Value ?? 0);

        public Row GetOrCreateRow(uint rowIndex, ExcelLibraryModel excelLibraryModel)
        {
            // When no later row exists, a null reference row makes InsertBefore append the new row
            // at the end.
            var row = excelLibraryModel.SheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex.Value >= rowIndex);
            return row != null && row.RowIndex.Value == rowIndex
                ? row
                : excelLibraryModel.SheetData.InsertBefore(new Row { RowIndex = rowIndex }, row);
        }
    }
}
