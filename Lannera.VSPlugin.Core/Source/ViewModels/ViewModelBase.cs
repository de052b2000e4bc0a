/*
 * Base view model that raises property change notifications and exposes validation results from
 * the inherited ValidatableObject to data binding through IDataErrorInfo.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Lannera.VSPlugin.Core.Annotations;
using Lannera.VSPlugin.Core.Source.Validation;

namespace Lannera.VSPlugin.Core.Source.ViewModels {
    public class ViewModelBase : ValidatableObject, INotifyPropertyChanged, IDataErrorInfo {
        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModelBase() {
            // Validation is on by default; turning it off makes every indexer lookup return null.
            ValidationEnabled = true;
        }

        [NotifyPropertyChangedInvocator]
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool ValidationEnabled { get; set; }

        /// <summary>
        /// Returns the first validation error for the named property, so only one message is shown
        /// even when several rules fail.
        /// </summary>
        public string this[string propertyName] {
            get {
                if (!ValidationEnabled) {
                    return null;
                }

                var result = GetValidationResults(propertyName);
                if (result.Count != 0) {
                    return result.First().ErrorMessage;
                }

                return null;
            }
        }

        /// <summary>
        /// Any read of this property throws, so callers must use the indexer instead.
        /// </summary>
        public string Error => throw new NotSupportedException(
            "IDataErrorInfo.Error is not supported, use IDataErrorInfo.this[propertyName] instead.");
    }
}
