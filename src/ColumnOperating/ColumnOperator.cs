/*
 * Deletes a column by position or by header name, and finds or inserts the cell at a column within
 * a row. Both decide order by parsing cell references through the converter. Header lookups go
 * through the shared reader services.
 */
using System.Linq;
using Dial.ExcelLibrary.CellReading;
using Dial.ExcelLibrary.ColumnOperating.Abstractions;
using Dial.ExcelLibrary.Conversions.Abstractions;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.ColumnOperating.Abstractions
{
    public interface IColumnOperator
    {
        bool TryDeleteColumn(uint columnIndex, ExcelLibraryModel excelLibraryModel);
        bool TryDeleteColumn(string headerName, ExcelLibraryModel excelLibraryModel);
        Cell GetOrCreateCell(Row row, uint columnIndex);
    }
}

namespace Dial.ExcelLibrary.ColumnOperating
{
    public class ColumnOperator : IColumnOperator
    {
        private readonly CellReaderServices _cellReaderServices;
        private readonly IRepresentationConverter _representationConverter;

        public ColumnOperator(CellReaderServices cellReaderServices, IRepresentationConverter representationConverter)
        {
            _cellReaderServices = cellReaderServices;
            _representationConverter = representationConverter;
        }

        public bool TryDeleteColumn(uint columnIndex, ExcelLibraryModel excelLibraryModel)
        {
            // Every cell at or to the right of the target is gathered before anything changes, so
            // renamed cells are not revisited.
            var cells = excelLibraryModel.SheetData.Descendants<Cell>().Where(c => GetColumnIndex(c) >= columnIndex).ToList();
            // Column 0 means a header was not found. A column beyond every cell, such as 5 on a
            // sheet ending at D, also returns false.
            if (columnIndex == 0 || cells.Count == 0)
                return false;
            foreach (var cell in cells)
            {
                var cellColumnIndex = _representationConverter.ToColumnIndex(cell.CellReference, out var rowIndex);
                if (cellColumnIndex == columnIndex)
                    cell.Remove();
                else
                    cell.CellReference = _representationConverter.ToExcelAddress(cellColumnIndex - 1, rowIndex);
            }
            return true;
        }

        public bool TryDeleteColumn(string headerName, ExcelLibraryModel excelLibraryModel)
            => TryDeleteColumn(_cellReaderServices.GetHeaderColumnIndex(headerName, excelLibraryModel), excelLibraryModel);

        public Cell GetOrCreateCell(Row row, uint columnIndex)
        {
            // Cells are taken to be sorted by column, so the first cell at or beyond the target is
            // either the match or the cell the new one goes before. When there is none, a null
            // reference puts the new cell at the end of the row.
            var cell = row.Elements<Cell>().FirstOrDefault(c => GetColumnIndex(c) >= columnIndex);
            return cell != null && GetColumnIndex(cell) == columnIndex
                ? cell
                : row.InsertBefore(new Cell { CellReference = _representationConverter.ToExcelAddress(columnIndex, row.RowIndex) }, cell);
        }

        private uint GetColumnIndex(Cell cell) => _representationConverter.ToColumnIndex(cell.CellReference, out _);
    }
}
