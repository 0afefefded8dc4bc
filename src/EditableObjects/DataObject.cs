/*
 * Holds one editable record. Each setter stores its value, reruns that property's check into the
 * base class's error store, and raises change notification, so the error text the grid reads
 * always matches the current values. ExportValues and ImportValues copy the four settable
 * properties out and back in, which is what the base class uses to snapshot and restore on
 * BeginEdit and CancelEdit. Name is set only by the constructor and is never backed up or
 * restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EditableObjects
{
    public class DataObject : DataObjectBase
    {
        public enum EnumValue
        {
            Red,
            Green,
            Blue,
            Orange,
            Purple,
            Yellow,
        }

        private EnumValue _icon;
        private string _name;
        private int _amount;
        private DateTime _from;
        private DateTime _till;

        /// <summary>
        /// Name has no setter, so it goes straight to the field. The other values pass through
        /// their setters so the checks run at construction; e.g. a Red icon with amount 0 starts
        /// out with errors.
        /// </summary>
        public DataObject(string name, EnumValue icon, int amount, DateTime from, DateTime till)
        {
            _name = name;
            Icon = icon;
            Amount = amount;
            // From is set while _till is still default(DateTime), so From > Till is briefly
            // flagged. The next line revalidates and clears that.
            From = from;
            Till = till;
        }

        public EnumValue Icon
        {
            get { return _icon; }
            set
            {
                this.Trace($"DataObject.Icon set property to: {value}.");
                _icon = value;
                ValidateIcon();
                OnPropertyChanged(nameof(Icon));
            }
        }

        public int Amount
        {
            get { return _amount; }
            set
            {
                this.Trace($"DataObject.Amount set property to: {value}.");
                _amount = value;
                ValidateAmount();
                OnPropertyChanged(nameof(Amount));
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public DateTime From
        {
            get { return _from; }
            set
            {
                this.Trace($"DataObject.From set property to: {value}.");
                _from = value;
                ValidateFromAndTill();
                OnPropertyChanged(nameof(From));
            }
        }

        public DateTime Till
        {
            get { return _till; }
            set
            {
                this.Trace($"DataObject.Till set property to: {value}.");
                _till = value;
                ValidateFromAndTill();
                OnPropertyChanged(nameof(Till));
            }
        }

        #region Validation

        private void ValidateIcon()
        {
            ClearErrors(nameof(Icon));
            if (_icon == EnumValue.Red)
                AddError(nameof(Icon), "Red is not allowed!");
        }

        private void ValidateAmount()
        {
            ClearErrors(nameof(Amount));
            // Zero and negative amounts are both rejected.
            if (_amount <= 0)
                AddError(nameof(Amount), "Amount must be greater than 0!");
        }

        /// <summary>
        /// Both properties are cleared and flagged together, because changing either date can break
        /// or fix the ordering. Equal dates pass, since CompareTo returns 0.
        /// </summary>
        private void ValidateFromAndTill()
        {
            ClearErrors(nameof(From));
            ClearErrors(nameof(Till));
            if (_from.CompareTo(_till) > 0)
            {
                AddError(nameof(From), "From must be before till!"); 
                AddError(nameof(Till), "From must be before till!"); 
            }
        }

        #endregion

        #region DataObjectBase members

        protected override void ExportValues(Dictionary<string, object> backup)
        {
            backup.Add(nameof(Icon), Icon);
            backup.Add(nameof(Amount), Amount);
            backup.Add(nameof(From), From);
            backup.Add(nameof(Till), Till);
        }

        /// <summary>
        /// Values go back through the setters, so validation and notification rerun for the
        /// restored values. Each key must have been written by ExportValues, or the lookup throws.
        /// </summary>
        protected override void ImportValues(Dictionary<string, object> backup)
        {
            Icon = (EnumValue)backup[nameof(Icon)];
            Amount = (int)backup[nameof(Amount)];
            From = (DateTime)backup[nameof(From)];
            Till = (DateTime)backup[nameof(Till)];
        } 

        #endregion
    }
}
