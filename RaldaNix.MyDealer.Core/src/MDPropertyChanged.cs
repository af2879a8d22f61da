/*
 * Base for bindable models: a setter passes its backing field to SetProperty, which stores a new
 * value and raises PropertyChanged under the calling property's name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Change notification for models; SetProperty raises PropertyChanged only when the value
    /// changes.
    /// </summary>
    public class MDPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the type's default equality, so two nulls count as equal and return false.
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
