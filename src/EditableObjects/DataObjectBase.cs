using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace EditableObjects
{
    /// <summary>
    /// base class for editable data objects with backup and validation support
    /// </summary>
    public abstract class DataObjectBase : INotifyPropertyChanged, IEditableObject, IDataErrorInfo
    {
        private bool _isInEditMode = false;
        private Dictionary<string, object> _backup = new Dictionary<string, object>();
        private Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// to implement in the derived class to fill the given dictionary with the properties values
        /// </summary>
        /// <param name="backup">the dictionary to fill with values</param>
        protected abstract void ExportValues(Dictionary<string, object> backup);
        /// <summary>
        /// to implement in the derived class to restore the properties values from the given dictionary 
        /// </summary>
        /// <param name="backup">the dictionary holding the backuped values</param>
        protected abstract void ImportValues(Dictionary<string, object> backup);
        /// <summary>
        /// raises the PropertyChanged delegate 
        /// </summary>
        /// <param name="propertyName">the property name to pass back to the delegate</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // A local copy keeps the handler from turning null between the check and the call if
            // the last subscriber detaches.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IEditableObject members

        /// <summary>
        /// The grid may call BeginEdit several times for one edit. Only the first call takes a
        /// snapshot, so CancelEdit restores the values from before that first call.
        /// </summary>
        public void BeginEdit() 
        {
            this.Trace("IEditableObject.BeginEdit");
            // only backup once while editing
            if (!_isInEditMode)
            {
                // always start fresh
                ClearBackup();
                // get current values
                ExportValues(_backup);
                // now in edit mode
                _isInEditMode = true;
            }
        }
        /// <summary>
        /// Without a prior BeginEdit this does nothing, and values set since then stay as they are.
        /// </summary>
        public void CancelEdit() 
        {
            this.Trace("IEditableObject.CancelEdit");
            /* Cancel just gets new values
             * and clears backup object */
            if (_isInEditMode)
            {
                // apply backup values
                ImportValues(_backup);
                // get rid of backed-up values
                ClearBackup();
                // out of edit mode
                _isInEditMode = false;
            }
        }
        public void EndEdit() 
        {
            this.Trace("IEditableObject.EndEdit");
            if (_isInEditMode)
            {
                // get rid of backed up values
                ClearBackup();
                // out of edit mode
                _isInEditMode = false;
            }
        }

        private void ClearBackup()
        {
            _backup.Clear();
        } 

        #endregion

        #region IDataErrorInfo Members
 
        /// <summary>
        /// Joins every property's messages with CRLF, in dictionary order. It returns null rather
        /// than an empty string when there are no errors.
        /// </summary>
        public string Error
        {
            get 
            {
                var errors = new StringBuilder();
                foreach (var error in GetErrors())
                {
                    errors.AppendFormat("{0}{1}", errors.Length == 0 ? "" : "\r\n", error);
                }

                return errors.Length == 0 ? null : errors.ToString();
            }
        }    
   
        /// <summary>
        /// A null or empty column name gives null, not the whole-object errors.
        /// </summary>
        public string this[string columnName] 
        {
            get 
            {
                var errors = new StringBuilder();
                foreach (var error in GetErrors(columnName))
                {
                    errors.AppendFormat("{0}{1}", errors.Length == 0 ? "" : "\r\n", error);
                }

                return errors.Length == 0 ? null : errors.ToString();
            }
        }
     
        #endregion

        #region Error Handling

        private IEnumerable<string> GetErrors()
        {
            foreach (var kvp in _errors)
            {
                foreach (var error in kvp.Value)
                {
                    yield return error;
                }
            }
        }


        private IEnumerable<string> GetErrors(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName)
                && _errors.ContainsKey(propertyName))
            {
                var errorsForName = _errors[propertyName];
                foreach (var error in errorsForName)
                {
                    yield return error;
                }
            }
        }

        /// <summary>
        /// let a derived class store its errors to let WPF know, that data has been changed
        /// </summary>
        /// <param name="propertyName">the property affected</param>
        /// <param name="errorMessage">the error message of the error occured</param>
        protected void AddError(string propertyName, string errorMessage)
        {
            // Messages are not deduplicated, so the same message added twice is listed twice.
            if (!_errors.ContainsKey(propertyName))
                _errors.Add(propertyName, new List<string>());

            var existingErrors = _errors[propertyName];
            existingErrors.Add(errorMessage);
        }

        /// <summary>
        /// allows removal of all errors 
        /// </summary>
        protected void ClearErrors()
        {
            this._errors.Clear();
            // An empty name tells WPF that all properties changed. "Item[]" makes bindings re-read
            // the indexer, so error displays refresh.
            this.OnPropertyChanged(String.Empty);
            this.OnPropertyChanged("Error");
            this.OnPropertyChanged("Item[]");
        }

        /// <summary>
        /// allows removal of errors for a given property 
        /// </summary>
        /// <param name="propertyName">name of the property for which to remove errors</param>
        protected void ClearErrors(string propertyName)
        {
            if(_errors.ContainsKey(propertyName))
            {
                _errors.Remove(propertyName);
            }
            // Notifications are raised even when nothing was removed, so each validation pass
            // refreshes the error display.
            this.OnPropertyChanged(String.Empty);
            this.OnPropertyChanged("Error");
            this.OnPropertyChanged("Item[]");
        }
   
        #endregion
    }
}
