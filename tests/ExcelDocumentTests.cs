/*
 * Exercises the document against an empty new workbook and a sample file. The tests cover typed
 * writes, saving and reopening, shared strings, header reads, column removal, iteration order and
 * shared-model cloning. Each test gets a fresh document from the field initializer.
 */
using System;
using System.IO;
using Dial.ExcelLibrary.Facializing;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

public class ExcelDocumentTests
{
    /// <summary>
    /// Resolved against the current working directory.
    /// </summary>
    private const string Book = "../../../book.xlsx";
    private readonly ExcelDocument _document = new ExcelDocument();

    private string Read(string excelAddress) => _document.Read.FromCell(excelAddress).TheValue();

    [Fact]
    public void WritesEachTypeInFileOrderAndSavesANewDocument()
    {
        _document.Write.ToCell("B2").TheValue("text");
        _document.Write.ToCell("B2").TheValue(true);
        _document.Write.ToCell(27, 1).TheValue(new DateTime(2026, 12, 15, 10, 30, 0));
        _document.Write.ToCell("A2").TheValue(2.5);
        var bytes = _document.SaveAsByteArray();
        // Rows and cells were inserted in index order, so row 1 with AA1 comes before row 2, and
        // A2 comes before B2 even though B2 was written first.
        Assert.Matches("AA1.*A2.*B2", Assert.Single(SpreadsheetDocument.Open(new MemoryStream(bytes), false).WorkbookPart.WorksheetParts).Worksheet.OuterXml);
        _document.OpenDocument(new MemoryStream(bytes));
        Assert.Equal("True2026-12-15T10:30:002.5", Read("B2") + Read("AA1") + _document.Read.FromCell(1, 2).TheValue());
    }

    [Fact]
    public void OpensAndSavesSheetsWithSharedStringsAndLeavesTheSourceAlone()
    {
        var source = File.ReadAllBytes(Book);
        _document.OpenDocument(Book);
        _document.AddWorksheet("Added");
        _document.Write.ToCell("A1").TheValue("new");
        _document.SaveAs("../saved.xlsx");
        _document.OpenDocument("../saved.xlsx");
        // The write landed on the first sheet: after reopening, A1 reads back there, and the added
        // sheet has no rows.
        Assert.Equal("newTeaTrue", Read("A1") + Read("A2") + Read("D2"));
        _document.SelectWorksheetForProcessing("Data");
        Assert.Equal("second sheet3", Read("B3") + _document.Metadata.GetRowsCount());
        _document.SelectWorksheetForProcessing("Added");
        Assert.Equal(0, _document.Metadata.GetRowsCount());
        Assert.Equal(source, File.ReadAllBytes(Book));
    }

    [Fact]
    public void ReadsByHeaderAndRemovesColumnsLikeExcel()
    {
        _document.OpenDocument(Book);
        Assert.Equal("2.5", _document.Read.FromCell("Price", 2).TheValue());
        // A missing header gives column 0, an address with no letters, so the read fails just as
        // it does for the absent cell E2.
        Assert.False(_document.Read.FromCell("Qty", 2).TryReading(out _) || _document.Read.FromCell("E2").TryReading(out _));
        Assert.False(_document.TryRemoveColumn(0) || _document.TryRemoveColumn(5) || _document.TryRemoveColumn("Qty"));
        // Each removal shifts the remaining columns left, so the second call acts on the new
        // column A.
        Assert.True(_document.TryRemoveColumn("Price") && _document.TryRemoveColumn(1));
        Assert.Equal("WhenPaid", Read("A1") + Read("B1") + Read("C1"));
        _document.SelectHeaderRowIndexForReadCellByHeader(2);
        Assert.Equal("True", _document.Read.FromCell("True", 2).TheValue());
    }

    [Fact]
    public void IteratesRowWiseAndColumnWise()
    {
        _document.InitializeIterator();
        // An empty sheet has no columns, so the walk is over before it starts.
        Assert.True(_document.Iterator.IsDone());
        _document.Write.ToCell("B2").TheValue(1);
        foreach (var rowWise in new[] { true, false })
        {
            _document.InitializeIterator(rowWise);
            var addresses = "";
            for (; !_document.Iterator.IsDone(); _document.Iterator.MoveNext())
                addresses += _document.Iterator.CurrentExcelAddress;
            _document.Iterator.Reset();
            // Reset brings the position back to A1 in either order.
            Assert.Equal((rowWise ? "A1B1A2B2" : "A1A2B1B2") + "A1", addresses + _document.Iterator.CurrentExcelAddress);
        }
    }

    [Fact]
    public void CloneSharesTheModelAndCloseReleasesIt()
    {
        var clone = (ExcelDocument)_document.Clone();
        clone.Write.ToCell("A2").TheValue("cloned");
        // The clone writes through the same model, and closing the original disposes that model
        // for both.
        Assert.Equal("cloned", Read("A2"));
        _document.Close();
        Assert.ThrowsAny<Exception>(() => clone.SaveAsByteArray());
    }
}
