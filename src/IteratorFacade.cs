/*
 * Wraps a WorksheetIterator built from the facade's model and row operator. IsDone is passed
 * straight through, while CurrentExcelAddress is kept as a stored copy of the wrapped iterator's
 * address.
 */
using Dial.ExcelLibrary.CellIterating;
using Dial.ExcelLibrary.CellIterating.Abstractions;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating.Abstractions;

namespace Dial.ExcelLibrary.Facializing
{
    internal class IteratorFacade : IIterator
    {
        private readonly IIterator _iterator;

        public IteratorFacade(ExcelLibraryModel excelLibraryModel, IRowOperator rowOperator, bool rowWiseIteration)
        {
            _iterator = new WorksheetIterator(excelLibraryModel, rowOperator, rowWiseIteration);
            // Copies the address eagerly; it is refreshed by MoveNext and Reset.
            CurrentExcelAddress = _iterator.CurrentExcelAddress;
        }

        public string CurrentExcelAddress { get; private set; }

        public bool IsDone() => _iterator.IsDone();

        public void MoveNext()
        {
            _iterator.MoveNext();
            // The address is read after the move, so the stored value is the new position rather
            // than the one left behind.
            CurrentExcelAddress = _iterator.CurrentExcelAddress;
        }

        public void Reset()
        {
            _iterator.Reset();
            CurrentExcelAddress = _iterator.CurrentExcelAddress;
        }
    }
}
