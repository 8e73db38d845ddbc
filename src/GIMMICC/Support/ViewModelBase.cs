/*
 * Base for bindable view models: OnPropertyChanged raises PropertyChanged with the given property
 * name, and Dispose runs the overridable OnDispose hook, which does nothing by default.
 */
using System;
using System.ComponentModel;

namespace GIMMICC.Support
{
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        #region Constructor
        protected ViewModelBase() { }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Debugging and other
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            OnDispose();
        }
        protected virtual void OnDispose()
        {

        }
        #endregion
    }
}
