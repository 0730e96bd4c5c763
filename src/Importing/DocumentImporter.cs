/*
 * Opens a workbook from a file or a memory stream into a new model through SpreadsheetCreator. The
 * file is read into memory in one step and is not kept open, so edits and later saves never touch
 * the source file. The returned model is the one to use.
 */
using System.IO;
using Dial.ExcelLibrary.Creation;
using Dial.ExcelLibrary.Importing.Abstractions;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.Importing.Abstractions
{
    public interface IDocumentImporter
    {
        ExcelLibraryModel OpenDocument(string filepath, ExcelLibraryModel excelLibraryModel);
        ExcelLibraryModel OpenDocument(MemoryStream memoryStream, ExcelLibraryModel excelLibraryModel);
    }
}

namespace Dial.ExcelLibrary.Importing
{
    public class DocumentImporter : IDocumentImporter
    {
        private readonly SpreadsheetCreator _spreadsheetCreator;

        public DocumentImporter(SpreadsheetCreator spreadsheetCreator)
        {
            _spreadsheetCreator = spreadsheetCreator;
        }

        public ExcelLibraryModel OpenDocument(string filepath, ExcelLibraryModel excelLibraryModel)
            => OpenDocument(new MemoryStream(File.ReadAllBytes(filepath)), excelLibraryModel);

        public ExcelLibraryModel OpenDocument(MemoryStream memoryStream, ExcelLibraryModel excelLibraryModel)
            => _spreadsheetCreator.CreateSpreadsheetDocument(memoryStream);
    }
}
