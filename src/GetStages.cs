/*
 * Holds the read stage of the fluent API: FromCell records which cell to read and returns this
 * same instance, then TheValue or TryReading reads that cell through the cell reader. The
 * selection lives in fields, so one instance serves every read of a document, and each FromCell
 * overload overwrites only some of those fields.
 */
using Dial.ExcelLibrary.CellReading.Abstractions;
using Dial.ExcelLibrary.Facializing.Abstractions;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.Facializing
{
    /// <summary>
    /// Set and Get Stages for Fluent Interface
    /// </summary>
    internal class GetStages : IGetCellStage, IGetValueStage
    {
        private readonly ICellReader _cellReader;
        private ExcelLibraryModel _excelLibraryModel;
        
        private uint _rowIndex;
        private uint _columnIndex;
        private string _headerName;
        private string _excelAddress;

        public GetStages(ExcelLibraryModel excelLibraryModel, ICellReader cellReader)
        {
            _excelLibraryModel = excelLibraryModel;
            _cellReader = cellReader;
            _headerName = null;
            _excelAddress = null;
        }

        public IGetValueStage FromCell(uint columnIndex, uint rowIndex)
        {
            _columnIndex = columnIndex;
            _rowIndex = rowIndex;
            _excelAddress = null;
            _headerName = null;
            return this;
        }

        public IGetValueStage FromCell(string headerName, uint rowIndex)
        {
            _rowIndex = rowIndex;
            _headerName = headerName;
            _excelAddress = null;
            return this;
        }
        public IGetValueStage FromCell(string excelAddress)
        {
            _excelAddress = excelAddress;
            return this;
        }

        public string TheValue()
        {
            // The success flag is dropped, so a failed read returns whatever the reader left in
            // cellValue.
            TryReading(out var cellValue);
            return cellValue;
        }

        /// <summary>
        /// The address is checked first, then the header name, then the indexes. For example,
        /// FromCell("B2") followed by FromCell("Name", 3) clears the address and reads by header,
        /// while an empty header name falls through to the last column index that was set.
        /// </summary>
        public bool TryReading(out string cellValue) => !string.IsNullOrEmpty(_excelAddress)
            ? _cellReader.TryGetCellValue(_excelAddress, out cellValue, _excelLibraryModel)
            : string.IsNullOrEmpty(_headerName)
                ? _cellReader.TryGetCellValue(_columnIndex, _rowIndex, out cellValue, _excelLibraryModel)
                : _cellReader.TryGetCellValue(_headerName, _rowIndex, out cellValue, _excelLibraryModel);
        
    }
}
