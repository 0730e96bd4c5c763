/*
 * Serializes the open package without closing it: Clone writes a copy into a memory stream,
 * disposing that copy flushes it, and the buffer becomes the bytes. SaveAs writes those bytes to a
 * file and replaces any existing one.
 */
using System.IO;
using Dial.ExcelLibrary.Exporting.Abstractions;
using Dial.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Packaging;

namespace Dial.ExcelLibrary.Exporting.Abstractions
{
    public interface IDocumentExporter
    {
        void SaveAs(string filepath, ExcelLibraryModel excelLibraryModel);
        byte[] SaveAsByteArray(ExcelLibraryModel excelLibraryModel);
    }
}

namespace Dial.ExcelLibrary.Exporting
{
    public class DocumentExporter : IDocumentExporter
    {
        public void SaveAs(string filepath, ExcelLibraryModel excelLibraryModel)
            => File.WriteAllBytes(filepath, SaveAsByteArray(excelLibraryModel));

        public byte[] SaveAsByteArray(ExcelLibraryModel excelLibraryModel)
        {
            var stream = new MemoryStream();
            excelLibraryModel.SpreadsheetDocument.Clone(stream).Dispose();
            return stream.ToArray();
        }
    }
}
