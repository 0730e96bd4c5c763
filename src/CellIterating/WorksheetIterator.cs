/*
 * Walks every address of the rectangle from A1 to the last used row and the rightmost used column,
 * either across rows or down columns. The bounds are measured once in the constructor, so cells
 * written later fall outside the walk until a new iterator is built. The position is two one-based
 * counters, turned into an address on demand.
 */
using System.Linq;
using Dial.ExcelLibrary.CellIterating.Abstractions;
using Dial.ExcelLibrary.Conversions;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating.Abstractions;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.CellIterating.Abstractions
{
    public interface IIterator
    {
        string CurrentExcelAddress { get; }
        bool IsDone();
        void MoveNext();
        void Reset();
    }
}

namespace Dial.ExcelLibrary.CellIterating
{
    public class WorksheetIterator : IIterator
    {
        private readonly RepresentationConverter _representationConverter = new RepresentationConverter();
        private readonly bool _rowWiseIteration;
        private readonly uint _rowsCount;
        private readonly uint _columnsCount;
        private uint _rowIndex = 1;
        private uint _columnIndex = 1;

        public WorksheetIterator(ExcelLibraryModel excelLibraryModel, IRowOperator rowOperator, bool rowWiseIteration)
        {
            _rowWiseIteration = rowWiseIteration;
            _rowsCount = (uint)rowOperator.GetRowsCount(excelLibraryModel);
            // Takes the widest column over all cells; DefaultIfEmpty makes an empty sheet give 0,
            // so IsDone is true at once.
            _columnsCount = excelLibraryModel.SheetData.Descendants<Cell>()
                .Select(c => _representationConverter.ToColumnIndex(c.CellReference, out _)).DefaultIfEmpty().Max();
        }

        public string CurrentExcelAddress => _representationConverter.ToExcelAddress(_columnIndex, _rowIndex);

        public bool IsDone() => _rowIndex > _rowsCount || _columnIndex > _columnsCount;

        public void MoveNext()
        {
            // Row-wise, the column moves first and wraps to 1 on the next row: with B2 as the last
            // cell this yields A1, B1, A2, B2, then stops on row 3.
            if (_rowWiseIteration && ++_columnIndex > _columnsCount)
                (_columnIndex, _rowIndex) = (1, _rowIndex + 1);
            else if (!_rowWiseIteration && ++_rowIndex > _rowsCount)
                (_rowIndex, _columnIndex) = (1, _columnIndex + 1);
        }

        public void Reset() => _rowIndex = _columnIndex = 1;
    }
}
