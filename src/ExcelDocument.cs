/*
 * Gives callers one entry point to a workbook by building reading, writing, metadata and column
 * operators around a single ExcelLibraryModel and exposing them as the fluent Read, Write and
 * Metadata stages. InitializeExcelDocument is the hub: the constructor, both OpenDocument
 * overloads and the private cloning constructor all run it, so every collaborator is rebuilt and
 * rebound whenever the model changes. One RepresentationConverter is passed to the reader
 * services, column operator and writer. One RowOperator is shared by the writer, Metadata and any
 * iterator.
 */
using System;
using System.IO;
using Dial.ExcelLibrary.CellIterating;
using Dial.ExcelLibrary.CellIterating.Abstractions;
using Dial.ExcelLibrary.CellReading;
using Dial.ExcelLibrary.CellReading.Abstractions;
using Dial.ExcelLibrary.CellWriting;
using Dial.ExcelLibrary.CellWriting.Abstractions;
using Dial.ExcelLibrary.ColumnOperating;
using Dial.ExcelLibrary.ColumnOperating.Abstractions;
using Dial.ExcelLibrary.Conversions;
using Dial.ExcelLibrary.Conversions.Abstractions;
using Dial.ExcelLibrary.Creation;
using Dial.ExcelLibrary.Creation.Abstractions;
using Dial.ExcelLibrary.Facializing.Abstractions;
using Dial.ExcelLibrary.Importing;
using Dial.ExcelLibrary.Importing.Abstractions;
using Dial.ExcelLibrary.Modeling;
using Dial.ExcelLibrary.RowOperating;
using Dial.ExcelLibrary.RowOperating.Abstractions;
using Dial.ExcelLibrary.Exporting;
using Dial.ExcelLibrary.Exporting.Abstractions;

namespace Dial.ExcelLibrary.Facializing
{
    public class ExcelDocument : IExcelDocument
    {
        private IDocumentImporter _documentImporter;
        private IDocumentExporter _documentExporter;
        private IWorksheetCreator _worksheetCreator;

        /// <summary>
        /// Kept as a field because it is used two ways: the writer services receive it, and
        /// TryRemoveColumn calls it directly.
        /// </summary>
        private IColumnOperator _columnOperator;
        private IRowOperator _rowOperator;
        private IRepresentationConverter _representationConverter;
        
        public ExcelDocument()
        {
            //initialize all the classes needed for the Fluent API
            InitializeExcelDocument(new ExcelLibraryModel());

        }

        /// <summary>
        /// Public so a caller can bind the facade to an existing model; Read, Write and Metadata
        /// objects fetched earlier keep pointing at the old model, so fetch them again after this
        /// runs.
        /// </summary>
        public void InitializeExcelDocument(ExcelLibraryModel excelLibraryModel)
        {
            // Assigned first because the stages built below capture this model when they are
            // constructed.
            ExcelLibraryModel = excelLibraryModel;
            //initialize representationConverter to convert all data types
            _representationConverter = new RepresentationConverter();

            //initialize CellReader for stage Read()
            var cellReaderServices = new CellReaderServices(_representationConverter);
            // Built before the writer because CellWriterServices takes it as a dependency, so
            // writes and column deletion go through one operator.
            _columnOperator = new ColumnOperator(cellReaderServices, _representationConverter);
            Read = new GetStages(ExcelLibraryModel, new CellReader(cellReaderServices, _representationConverter));

            //initialize CellWriter for stage Write()
            _rowOperator = new RowOperator();
            Write = new SetStages(ExcelLibraryModel, new CellWriter(new CellWriterServices(_representationConverter, _columnOperator,
                _rowOperator), _representationConverter));

            // initialize Operators for stage Metadata()
            Metadata = new GetMetadata(excelLibraryModel, _rowOperator);

            // initialize the Spreadsheet creators for the stage OpenDocument()
            var spreadsheetCreator = new SpreadsheetCreator();
            _documentImporter = new DocumentImporter(spreadsheetCreator);
            _worksheetCreator = new WorksheetCreator();
            _documentExporter = new DocumentExporter();
            // Only a model without a workbook part is given an empty spreadsheet; a model that
            // already has one is used as it is.
            if (ExcelLibraryModel.SpreadsheetDocument.WorkbookPart == null)
                spreadsheetCreator.CreateEmptySpreadsheetDocument(ExcelLibraryModel);
        }

        public IGetCellStage Read { get; private set; }
        public ISetCellStage Write { get; private set; }
        
        /// <summary>
        /// Null until InitializeIterator runs, and InitializeExcelDocument does not rebuild it, so
        /// after OpenDocument it stays bound to the previous model until InitializeIterator is
        /// called again.
        /// </summary>
        public IIterator Iterator { get; private set; }

        public IGetMetadata Metadata { get; private set; }
        internal ExcelLibraryModel ExcelLibraryModel { get; private set; }

        /// <summary>
        /// The importer receives the current model and returns the one to work on;
        /// InitializeExcelDocument then rebinds Read, Write and Metadata to that model.
        /// </summary>
        public void OpenDocument(string filepath) => InitializeExcelDocument(_documentImporter.OpenDocument(filepath, ExcelLibraryModel));
        public void OpenDocument(MemoryStream memoryStream) => InitializeExcelDocument(_documentImporter.OpenDocument(memoryStream, ExcelLibraryModel));
        public void AddWorksheet(string worksheetName) => _worksheetCreator.AddWorksheet(worksheetName, ExcelLibraryModel);
        /// <summary>
        /// The worksheet selection and header row are stored in the model, so every stage bound to
        /// that model sees them, including a clone's stages.
        /// </summary>
        public void SelectWorksheetForProcessing(string worksheetName) => ExcelLibraryModel.SetCurrentWorksheet(worksheetName);
        public void SelectHeaderRowIndexForReadCellByHeader(uint headerRowIndex) => ExcelLibraryModel.SetHeaderRowIndex(headerRowIndex);

        /// <summary>
        /// Each call replaces Iterator with a new one over the current model and the shared row
        /// operator.
        /// </summary>
        public void InitializeIterator(bool rowWiseIteration = true)
            => Iterator = new IteratorFacade(ExcelLibraryModel, _rowOperator, rowWiseIteration);
        
        public bool TryRemoveColumn(uint columnIndex) => _columnOperator.TryDeleteColumn(columnIndex, ExcelLibraryModel);
        public bool TryRemoveColumn(string headerName) => _columnOperator.TryDeleteColumn(headerName, ExcelLibraryModel);
        public void SaveAs(string filepath) => _documentExporter.SaveAs(filepath, ExcelLibraryModel);

        public byte[] SaveAsByteArray() => _documentExporter.SaveAsByteArray(ExcelLibraryModel);

        public void Close() => ExcelLibraryModel.Close();
        
        /// <summary>
        /// Called only by Clone; it creates no new model and builds fresh stages around the one
        /// passed in.
        /// </summary>
        private ExcelDocument(ExcelLibraryModel excelLibraryModel) => InitializeExcelDocument(excelLibraryModel);

        /// <summary>
        /// The clone's stages use this model; disposing either object disposes the shared model.
        /// </summary>
        public object Clone() => new ExcelDocument(ExcelLibraryModel);

        public void Dispose() => ExcelLibraryModel.Dispose();

    }
}

namespace Dial.ExcelLibrary.Facializing.Abstractions
{
    public interface IExcelDocument : ICloneable, IDisposable
    {
        IGetCellStage Read { get; }
        ISetCellStage Write { get; }
        IIterator Iterator { get; }
        IGetMetadata Metadata { get; }
        void InitializeExcelDocument(ExcelLibraryModel excelLibraryModel);
        void OpenDocument(string filepath);
        void OpenDocument(MemoryStream memoryStream);
        void AddWorksheet(string worksheetName);
        void SelectWorksheetForProcessing(string worksheetName);
        void SelectHeaderRowIndexForReadCellByHeader(uint headerRowIndex);
        void InitializeIterator(bool rowWiseIteration = true);
        bool TryRemoveColumn(uint columnIndex);
        bool TryRemoveColumn(string headerName);
        void SaveAs(string filepath);
        byte[] SaveAsByteArray();
        void Close();
    }

    /// <summary>
    /// First read step: it selects a cell by column and row index, by header name and row, or by
    /// address, and returns the step that reads it.
    /// </summary>
    public interface IGetCellStage
    {
        IGetValueStage FromCell(uint columnIndex, uint rowIndex);
        IGetValueStage FromCell(string headerName, uint rowIndex);
        IGetValueStage FromCell(string excelAddress);
    }

    public interface IGetValueStage
    {
        string TheValue();
        bool TryReading(out string cellValue);
    }

    public interface ISetCellStage
    {
        ISetValueStage ToCell(uint columnIndex, uint rowIndex);
        ISetValueStage ToCell(string excelAddress);
    }

    /// <summary>
    /// The four overloads keep each value's type until it reaches the cell writer.
    /// </summary>
    public interface ISetValueStage
    {
        void TheValue(string value);
        void TheValue(double value);
        void TheValue(DateTime value);
        void TheValue(bool value);
    }

    public interface IGetMetadata
    {
        int GetRowsCount();
    }
}
