/*
 * Opens the workbook given as the first argument, prints each non-empty cell value with its
 * address while walking the sheet, then prints the row count.
 */
using System;
using Dial.ExcelLibrary.Facializing;

var document = new ExcelDocument();
document.OpenDocument(args[0]);
for (document.InitializeIterator(); !document.Iterator.IsDone(); document.Iterator.MoveNext())
    if (document.Read.FromCell(document.Iterator.CurrentExcelAddress).TheValue() is string value && value != "")
        Console.WriteLine($"{document.Iterator.CurrentExcelAddress}: {value}");
Console.WriteLine($"rows: {document.Metadata.GetRowsCount()}");
