/*
 * Handles grid events so a cell cannot be left while its record reports errors. Escape reverts the
 * active record, and updated records without errors are logged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;

namespace EditableObjects
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void XamDataGrid_EditModeEnding(object sender, EditModeEndingEventArgs e)
        {
            // A forced end is not blocked here. Otherwise cancelling keeps the cell in edit mode
            // while errors remain.
            if (!e.Force && HasDataError(e.Cell.Record))
                e.Cancel = true;
        }

        private void XamDataGrid_EditModeEnded(object sender, EditModeEndedEventArgs e)
        {
            // If edit mode ended anyway, for example when forced, editing restarts while errors
            // remain.
            if (HasDataError(e.Cell.Record))
                ((XamDataGrid)sender).ExecuteCommand(DataPresenterCommands.StartEditMode);
        }

        private bool HasDataError(DataRecord dataRecord)
        {
            // The grid's own record error and the item's IDataErrorInfo summary both count. The
            // cast assumes every item implements IDataErrorInfo.
            return (dataRecord.HasDataError 
                || !String.IsNullOrEmpty(((IDataErrorInfo)dataRecord.DataItem).Error));
        }

        private void XamDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The record's changes are discarded first, then edit mode ends without keeping the
            // cell value. Marking the key handled stops any further Escape handling.
            if (e.Key == Key.Escape)
            {
                ((XamDataGrid)sender).ExecuteCommand(DataPresenterCommands.DiscardChangesToActiveRecord);
                ((XamDataGrid)sender).ExecuteCommand(DataPresenterCommands.EndEditModeAndDiscardChanges);
                e.Handled = true;
            }
        }

        private void XamDataGrid_RecordUpdated(object sender, RecordUpdatedEventArgs e)
        {
            if(e.Record.IsDataRecord)
            {
                if(!HasDataError(e.Record))
                {
                    // The cast assumes DataObject items; only a trace line is written.
                    var dataObj = (DataObject) e.Record.DataItem;
                    System.Diagnostics.Trace.WriteLine($"Saving changes to database: {dataObj.Name} -> {dataObj.Icon}.");
                }
            }
        }

    }
}
