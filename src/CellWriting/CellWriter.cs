/*
 * Writes a typed value into a cell of the current sheet and creates the row and cell when they are
 * absent. The address form is split into column and row numbers. CellWriterServices then finds or
 * inserts the row through the row operator and the cell through the column operator, which keeps
 * both sorted, and replaces the cell's content.
 */
using Dial.ExcelLibrary.CellWriting.Abstractions;
using Dial.ExcelLibrary.ColumnOperating.Abstractions;
using Dial.ExcelLibrary.Conversions.Abstractions;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating.Abstractions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.CellWriting.Abstractions
{
    public interface ICellWriter
    {
        void SetCellValue<T>(string excelAddress, T value, ExcelLibraryModel excelLibraryModel);
        void SetCellValue<T>(uint columnIndex, uint rowIndex, T value, ExcelLibraryModel excelLibraryModel);
    }
}

namespace Dial.ExcelLibrary.CellWriting
{
    public class CellWriter : ICellWriter
    {
        private readonly CellWriterServices _cellWriterServices;
        private readonly IRepresentationConverter _representationConverter;

        public CellWriter(CellWriterServices cellWriterServices, IRepresentationConverter representationConverter)
        {
            _cellWriterServices = cellWriterServices;
            _representationConverter = representationConverter;
        }

        public void SetCellValue<T>(string excelAddress, T value, ExcelLibraryModel excelLibraryModel)
            => SetCellValue(_representationConverter.ToColumnIndex(excelAddress, out var rowIndex), rowIndex, value, excelLibraryModel);

        public void SetCellValue<T>(uint columnIndex, uint rowIndex, T value, ExcelLibraryModel excelLibraryModel)
            => _cellWriterServices.SetCellValue(columnIndex, rowIndex, value, excelLibraryModel);
    }

    public class CellWriterServices
    {
        private readonly IRepresentationConverter _representationConverter;
        private readonly IColumnOperator _columnOperator;
        private readonly IRowOperator _rowOperator;

        public CellWriterServices(IRepresentationConverter representationConverter, IColumnOperator columnOperator, IRowOperator rowOperator)
        {
            _representationConverter = representationConverter;
            _columnOperator = columnOperator;
            _rowOperator = rowOperator;
        }

        public void SetCellValue<T>(uint columnIndex, uint rowIndex, T value, ExcelLibraryModel excelLibraryModel)
        {
            // The row must exist before the cell, since the cell is looked up and inserted inside
            // that row.
            var cell = _columnOperator.GetOrCreateCell(_rowOperator.GetOrCreateRow(rowIndex, excelLibraryModel), columnIndex);
            var cellText = _representationConverter.ToCellText(value, out var cellType);
            // Clearing first lets a rewrite replace the old content, so writing text and then true
            // to B2 leaves only the boolean.
            cell.RemoveAllChildren();
            cell.DataType = cellType;
            // Inline strings carry their text in an InlineString element. Numbers, dates and
            // booleans go in a CellValue, which the reader returns as its stored text.
            cell.Append(cellType == CellValues.InlineString ? new InlineString(new Text(cellText)) : (OpenXmlElement)new CellValue(cellText));
        }
    }
}
