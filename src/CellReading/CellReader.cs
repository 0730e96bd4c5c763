/*
 * Reads a cell's display text from the current sheet, addressed by letters, by numbers or by a
 * header name. All three entry points end in the address lookup, which scans every cell for an
 * exact reference match. CellReaderServices does the text decoding and the header search, and the
 * column code shares it.
 */
using System.Linq;
using Dial.ExcelLibrary.CellReading.Abstractions;
using Dial.ExcelLibrary.Conversions.Abstractions;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.CellReading.Abstractions
{
    public interface ICellReader
    {
        bool TryGetCellValue(string excelAddress, out string cellValue, ExcelLibraryModel excelLibraryModel);
        bool TryGetCellValue(uint columnIndex, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel);
        bool TryGetCellValue(string headerName, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel);
    }
}

namespace Dial.ExcelLibrary.CellReading
{
    public class CellReader : ICellReader
    {
        private readonly CellReaderServices _cellReaderServices;
        private readonly IRepresentationConverter _representationConverter;

        public CellReader(CellReaderServices cellReaderServices, IRepresentationConverter representationConverter)
        {
            _cellReaderServices = cellReaderServices;
            _representationConverter = representationConverter;
        }

        public bool TryGetCellValue(string excelAddress, out string cellValue, ExcelLibraryModel excelLibraryModel)
        {
            // The comparison is exact, so a missing cell, or an address built from column 0 such
            // as "2", returns false with a null value.
            var cell = excelLibraryModel.SheetData.Descendants<Cell>().FirstOrDefault(c => c.CellReference.Value == excelAddress);
            cellValue = cell == null ? null : _cellReaderServices.GetCellValue(cell, excelLibraryModel);
            return cell != null;
        }

        public bool TryGetCellValue(uint columnIndex, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel)
            => TryGetCellValue(_representationConverter.ToExcelAddress(columnIndex, rowIndex), out cellValue, excelLibraryModel);

        public bool TryGetCellValue(string headerName, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel)
            => TryGetCellValue(_cellReaderServices.GetHeaderColumnIndex(headerName, excelLibraryModel), rowIndex, out cellValue, excelLibraryModel);
    }

    public class CellReaderServices
    {
        private readonly IRepresentationConverter _representationConverter;

        public CellReaderServices(IRepresentationConverter representationConverter)
        {
            _representationConverter = representationConverter;
        }

        public string GetCellValue(Cell cell, ExcelLibraryModel excelLibraryModel)
        {
            // Inline strings keep their text in a child element rather than a CellValue, so the
            // element's inner text covers them.
            var cellText = cell.CellValue?.Text ?? cell.InnerText;
            // A shared-string cell holds a zero-based index into the workbook's string table, so a
            // stored 3 reads the fourth item. Boolean cells map 1 to "True" and anything else to
            // "False", and other types return their stored text as is.
            return cell.DataType?.Value == CellValues.SharedString
                ? excelLibraryModel.SpreadsheetDocument.WorkbookPart.SharedStringTablePart.SharedStringTable
                    .Elements<SharedStringItem>().ElementAt(int.Parse(cellText)).InnerText
                : cell.DataType?.Value == CellValues.Boolean ? (cellText == "1").ToString() : cellText;
        }

        /// <summary>
        /// Searches only the row whose index equals HeaderRowIndex and returns the column of the
        /// first cell whose decoded text equals the name. With no match it returns 0, which makes
        /// reads and deletes by header fail.
        /// </summary>
        public uint GetHeaderColumnIndex(string headerName, ExcelLibraryModel excelLibraryModel)
            => excelLibraryModel.SheetData.Elements<Row>()
                .Where(r => r.RowIndex.Value == excelLibraryModel.HeaderRowIndex)
                .SelectMany(r => r.Elements<Cell>())
                .Where(c => GetCellValue(c, excelLibraryModel) == headerName)
                .Select(c => _representationConverter.ToColumnIndex(c.CellReference, out _))
                .FirstOrDefault();
    }
}
