using System;
using System.Windows.Input;

namespace TachiFox.GUI.ViewData
{
    public abstract class WorkspaceViewData : BaseViewData
    {
        RelayCommand _closeCommand;

        #region Constructor

        public WorkspaceViewData()
        {
        }

        #endregion // Constructor

        #region CloseCommand

        /// <summary>
        /// Returns the command that, when invoked, attempts
        /// to remove this workspace from the user interface.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // The command is created on first access and then reused, so every binding sees
                // the same instance.
                if (_closeCommand == null)
                    _closeCommand = new RelayCommand((param) => this.OnRequestClose());

                return _closeCommand;
            }
        }

        #endregion // CloseCommand

        #region RequestClose [event]

        /// <summary>
        /// Raised when this workspace should be removed from the UI.
        /// </summary>
        public event EventHandler RequestClose;
        void OnRequestClose()
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null call.
            EventHandler handler = this.RequestClose;
            // With no subscriber, closing does nothing and the workspace stays.
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion // RequestClose [event]
    }
}
