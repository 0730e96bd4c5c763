/*
 * Holds the write stage of the fluent API: ToCell stores a target and returns this same instance,
 * then one of the typed TheValue overloads hands the value to the cell writer. The target stays in
 * fields between calls.
 */
using System;
using Dial.ExcelLibrary.CellWriting.Abstractions;
using Dial.ExcelLibrary.Facializing.Abstractions;
using Dial.ExcelLibrary.Modeling;

namespace Dial.ExcelLibrary.Facializing
{
    /// <summary>
    /// Set and Get Stages for Fluent Interface
    /// </summary>
    internal class SetStages : ISetCellStage, ISetValueStage
    {
        private ExcelLibraryModel _excelLibraryModel;
        
        private uint _rowIndex;
        private uint _columnIndex;
        private string _excelAddress;
        private readonly ICellWriter _cellWriter;
        
        public SetStages(ExcelLibraryModel excelLibraryModel, ICellWriter cellWriter)
        {
            _excelLibraryModel = excelLibraryModel;
            _cellWriter = cellWriter;
            _excelAddress = null;
        }

        public ISetValueStage ToCell(uint columnIndex, uint rowIndex)
        {
            _columnIndex = columnIndex;
            _rowIndex = rowIndex;
            _excelAddress = null;
            return this;
        }

        public ISetValueStage ToCell(string excelAddress)
        {
            // The column and row indexes are left unchanged; a later ToCell by index clears this
            // address again.
            _excelAddress = excelAddress;
            return this;
        }
        
	    public void TheValue(string value) => ToCellWriter(value);
        public void TheValue(double value) => ToCellWriter(value);
        public void TheValue(DateTime value) => ToCellWriter(value);
        public void TheValue(bool value) => ToCellWriter(value);

        /// <summary>
        /// A non-empty address takes priority; otherwise the last stored column and row are used,
        /// and both are zero if ToCell by index was never called.
        /// </summary>
        private void ToCellWriter<T>(T value)
        {
            if (!string.IsNullOrEmpty(_excelAddress))
                _cellWriter.SetCellValue(_excelAddress, value, _excelLibraryModel);
            else
                _cellWriter.SetCellValue(_columnIndex, _rowIndex, value, _excelLibraryModel);
        }
    }
}
