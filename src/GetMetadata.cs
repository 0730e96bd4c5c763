/*
 * Answers document-level questions for the facade by forwarding them to the row operator with the
 * model it received at construction; the facade builds a new instance each time it is
 * reinitialized.
 */
using Dial.ExcelLibrary.Facializing.Abstractions;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating.Abstractions;

namespace Dial.ExcelLibrary.Facializing
{
    public class GetMetadata : IGetMetadata
    {
        private readonly ExcelLibraryModel _excelLibraryModel;
        private readonly IRowOperator _rowOperator;

        public GetMetadata(ExcelLibraryModel excelLibraryModel, IRowOperator rowOperator)
        {
            _excelLibraryModel = excelLibraryModel;
            _rowOperator = rowOperator;
        }

        public int GetRowsCount() => _rowOperator.GetRowsCount(_excelLibraryModel);
    }
}
