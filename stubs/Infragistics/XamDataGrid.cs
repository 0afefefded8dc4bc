// Stand-in for Infragistics' XamDataGrid (assembly InfragisticsWPF.DataPresenter), which no package registry here serves.
// It holds only the members that EditableObjects calls; WPF's own DataGrid does the real work underneath.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Infragistics.Windows.DataPresenter.Events;

[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// a data grid that shows its data source and reports the ends of cell and record edits
    /// </summary>
    public class XamDataGrid : DataGrid
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            nameof(DataSource), typeof(IEnumerable), typeof(XamDataGrid),
            new PropertyMetadata(null, (d, e) => ((XamDataGrid)d).ItemsSource = (IEnumerable)e.NewValue));

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public event EventHandler<EditModeEndingEventArgs> EditModeEnding;
        public event EventHandler<EditModeEndedEventArgs> EditModeEnded;
        public event EventHandler<RecordUpdatedEventArgs> RecordUpdated;

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            var cell = new Cell(new DataRecord(e.Row));
            var ending = new EditModeEndingEventArgs(cell, e.EditAction == DataGridEditAction.Cancel);
            EditModeEnding?.Invoke(this, ending);
            e.Cancel = ending.Cancel;
            base.OnCellEditEnding(e);
            // the cell leaves edit mode once this returns
            if (!e.Cancel)
                Dispatcher.BeginInvoke(new Action(() => EditModeEnded?.Invoke(this, new EditModeEndedEventArgs(cell))));
        }

        protected override void OnRowEditEnding(DataGridRowEditEndingEventArgs e)
        {
            base.OnRowEditEnding(e);
            // the row's item is committed once this returns, unless its validation keeps it in edit mode
            if (!e.Cancel && e.EditAction == DataGridEditAction.Commit)
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!e.Row.IsEditing)
                        RecordUpdated?.Invoke(this, new RecordUpdatedEventArgs(new DataRecord(e.Row)));
                }));
        }

        public bool ExecuteCommand(RoutedCommand command)
        {
            if (command == DataPresenterCommands.StartEditMode)
                return BeginEdit();
            if (command == DataPresenterCommands.DiscardChangesToActiveRecord)
                return CancelEdit(DataGridEditingUnit.Row);
            if (command == DataPresenterCommands.EndEditModeAndDiscardChanges)
                return CancelEdit(DataGridEditingUnit.Cell);
            // Any other command returns false here without running, unlike the real XamDataGrid,
            // which carries out many more DataPresenterCommands.
            return false;
        }
    }

    public static class DataPresenterCommands
    {
        public static readonly RoutedCommand StartEditMode = new RoutedCommand(nameof(StartEditMode), typeof(DataPresenterCommands));
        public static readonly RoutedCommand DiscardChangesToActiveRecord = new RoutedCommand(nameof(DiscardChangesToActiveRecord), typeof(DataPresenterCommands));
        public static readonly RoutedCommand EndEditModeAndDiscardChanges = new RoutedCommand(nameof(EndEditModeAndDiscardChanges), typeof(DataPresenterCommands));
    }

    /// <summary>
    /// a row of the grid with its data item
    /// </summary>
    public class DataRecord
    {
        private readonly DataGridRow _row;

        public DataRecord(DataGridRow row)
        {
            _row = row;
        }

        public object DataItem
        {
            get { return _row.Item; }
        }

        public bool IsDataRecord
        {
            get { return _row.Item != CollectionView.NewItemPlaceholder; }
        }

        public bool HasDataError
        {
            get { return Validation.GetHasError(_row); }
        }
    }

    public class Cell
    {
        public Cell(DataRecord record)
        {
            Record = record;
        }

        public DataRecord Record { get; }
    }
}

namespace Infragistics.Windows.DataPresenter.Events
{
    public class EditModeEndingEventArgs : EventArgs
    {
        public EditModeEndingEventArgs(Cell cell, bool force)
        {
            Cell = cell;
            Force = force;
        }

        public Cell Cell { get; }

        /// <summary>
        /// true when the edit is being cancelled rather than committed
        /// </summary>
        public bool Force { get; }

        /// <summary>
        /// set to keep the cell in edit mode
        /// </summary>
        public bool Cancel { get; set; }
    }

    public class EditModeEndedEventArgs : EventArgs
    {
        public EditModeEndedEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; }
    }

    public class RecordUpdatedEventArgs : EventArgs
    {
        public RecordUpdatedEventArgs(DataRecord record)
        {
            Record = record;
        }

        public DataRecord Record { get; }
    }
}
