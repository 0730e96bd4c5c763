/*
 * Builds workbook content: an empty workbook with one sheet, a model opened from a copied stream,
 * and extra worksheets. Each new worksheet gets its own part, an empty SheetData, and an entry in
 * the workbook's sheet list linked by relationship id.
 */
using System.IO;
using System.Linq;
using Dial.ExcelLibrary.Creation.Abstractions;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Dial.ExcelLibrary.Creation.Abstractions
{
    public interface IWorksheetCreator
    {
        void AddWorksheet(string worksheetName, ExcelLibraryModel excelLibraryModel);
    }
}

namespace Dial.ExcelLibrary.Creation
{
    public class SpreadsheetCreator
    {
        public void CreateEmptySpreadsheetDocument(ExcelLibraryModel excelLibraryModel)
        {
            // Expects a package with no workbook part yet, as the parameterless model provides.
            // The sheet list must exist before AddWorksheet appends to it.
            excelLibraryModel.SpreadsheetDocument.AddWorkbookPart().Workbook = new Workbook(new Sheets());
            new WorksheetCreator().AddWorksheet("Sheet1", excelLibraryModel);
            excelLibraryModel.SetCurrentWorksheet("Sheet1");
        }

        public ExcelLibraryModel CreateSpreadsheetDocument(MemoryStream memoryStream)
        {
            // Copying into a fresh MemoryStream gives the package a separate, expandable buffer.
            // Edits never reach the caller's stream, and opening works even when that stream was
            // built over a fixed byte array.
            var stream = new MemoryStream();
            memoryStream.WriteTo(stream);
            var excelLibraryModel = new ExcelLibraryModel(SpreadsheetDocument.Open(stream, true));
            // The first sheet in workbook order becomes current.
            excelLibraryModel.SetCurrentWorksheet(excelLibraryModel.SpreadsheetDocument.WorkbookPart.Workbook.Sheets.GetFirstChild<Sheet>().Name);
            return excelLibraryModel;
        }
    }

    public class WorksheetCreator : IWorksheetCreator
    {
        public void AddWorksheet(string worksheetName, ExcelLibraryModel excelLibraryModel)
        {
            var workbookPart = excelLibraryModel.SpreadsheetDocument.WorkbookPart;
            var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            worksheetPart.Worksheet = new Worksheet(new SheetData());
            var sheets = workbookPart.Workbook.Sheets;
            sheets.Append(new Sheet
            {
                Id = workbookPart.GetIdOfPart(worksheetPart),
                SheetId = sheets.Elements<Sheet>().Select(s => s.SheetId.Value).DefaultIfEmpty().Max() + 1,
                Name = worksheetName
            });
        }
    }
}
