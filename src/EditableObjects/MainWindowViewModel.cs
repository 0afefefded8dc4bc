/*
 * Supplies the grid's four sample records and a ten-entry trace list. A listener registered on
 * Trace turns every trace message into a newest-first entry with a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace EditableObjects
{
    public class MainWindowViewModel
    {
        private List<DataObject> _dataSource;
        public List<DataObject> DataSource
        {
            get { return _dataSource; }
        }

        private ObservableCollection<String> _traces;
        public ObservableCollection<String> Traces
        {
            get { return _traces; }
        }

        public MainWindowViewModel()
        {
            // The list starts with ten empty strings, so it always holds ten lines.
            _traces = new ObservableCollection<string>(Enumerable.Repeat(string.Empty, 10));

            _dataSource = new List<DataObject>();
            _dataSource.Add(new DataObject("Blue", DataObject.EnumValue.Blue, 1, DateTime.Today, DateTime.Today.AddDays(1)));
            _dataSource.Add(new DataObject("Orange", DataObject.EnumValue.Orange, 2, DateTime.Today, DateTime.Today.AddDays(2)));
            // This sample fails all three checks: Red icon, amount 0, and Till one day before
            // From.
            _dataSource.Add(new DataObject("Red", DataObject.EnumValue.Red, 0, DateTime.Today, DateTime.Today.AddDays(-1)));
            _dataSource.Add(new DataObject("Yellow", DataObject.EnumValue.Yellow, 3, DateTime.Today, DateTime.Today.AddDays(3)));

            // After this, every Trace write, including the Trace extension's, lands in Traces.
            Trace.Listeners.Add(new MyTraceListener(this));
        }

        /// <summary>
        /// The count is 10 on entry, so index 9 is removed, leaving 9. The insert at 0 brings it
        /// back to 10, with the newest first and the oldest dropped.
        /// </summary>
        public void AddTrace(string message)
        {
            while (_traces.Count > 9)
                _traces.RemoveAt(9);
            // The "T" format with the invariant culture gives a fixed HH:mm:ss time.
            _traces.Insert(0, $"{DateTime.Now.ToString("T", CultureInfo.InvariantCulture)} - {message}");
        }
    }

    /// <summary>
    /// Write and WriteLine both add a separate entry, so partial writes are not joined.
    /// </summary>
    class MyTraceListener : TraceListener
    {
        private MainWindowViewModel _viewModel;
        public MyTraceListener(MainWindowViewModel viewModel)
        {
            _viewModel = viewModel;
        }
        public override void Write(string message)
        {
            WriteTrace(message);
        }

        public override void WriteLine(string message)
        {
            WriteTrace(message);
        }

        private void WriteTrace(string message)
        {
            _viewModel.AddTrace(message);
        }
    }
}
