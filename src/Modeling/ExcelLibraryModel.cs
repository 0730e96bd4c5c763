/*
 * Holds an open spreadsheet package, the SheetData of the sheet that all reads and writes act on,
 * and the row used to find headers.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.Modeling
{
    public class ExcelLibraryModel : IDisposable
    {
        /// <summary>
        /// Starts an empty in-memory package with no workbook part, so SheetData stays null until a
        /// workbook and sheet are created and selected.
        /// </summary>
        public ExcelLibraryModel() : this(SpreadsheetDocument.Create(new MemoryStream(), SpreadsheetDocumentType.Workbook))
        {
        }

        internal ExcelLibraryModel(SpreadsheetDocument spreadsheetDocument) => SpreadsheetDocument = spreadsheetDocument;

        public SpreadsheetDocument SpreadsheetDocument { get; }
        public SheetData SheetData { get; private set; }
        public uint HeaderRowIndex { get; private set; } = 1;

        public void SetCurrentWorksheet(string worksheetName)
        {
            var workbookPart = SpreadsheetDocument.WorkbookPart;
            // First throws when no sheet has this name.
            var sheet = workbookPart.Workbook.Sheets.Elements<Sheet>().First(s => s.Name.Value == worksheetName);
            SheetData = ((WorksheetPart)workbookPart.GetPartById(sheet.Id)).Worksheet.GetFirstChild<SheetData>();
        }

        public void SetHeaderRowIndex(uint headerRowIndex) => HeaderRowIndex = headerRowIndex;
        /// <summary>
        /// Disposing the package ends use for every object that shares this model.
        /// </summary>
        public void Close() => SpreadsheetDocument.Dispose();
        public void Dispose() => Close();
    }
}
