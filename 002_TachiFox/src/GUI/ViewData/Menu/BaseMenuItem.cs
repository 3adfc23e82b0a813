/*
 * Menu item base class that holds a header, a command parameter string and a selection flag. Its
 * lazily built click command turns each click into a RequestClick event, which carries the
 * command's parameter as a string in MenuItemEventArgs.
 */
using System;
using System.Windows.Input;
using WelleRex.Models;

namespace TachiFox.GUI.ViewData.Menu
{
    public class MenuItemEventArgs
    {
        public MenuItemEventArgs(string commandParameter)
        {
            CommandParameter = commandParameter;
        }

        public string CommandParameter { get; private set; }
    }

    public abstract class BaseMenuItem : Base
    {
        public delegate void MenuItemEventHandler(object sender, MenuItemEventArgs args);

        #region Fields

        /// <summary>
        /// Created on the first read of ClickCommand and reused after that, so every binding shares
        /// one command instance.
        /// </summary>
        RelayCommand _clickCommand;

        #endregion

        public event MenuItemEventHandler RequestClick;

        public event EventHandler RequestSelectedItemChanged;
        
        #region Properties

        public string Header { get; set; }
        
        public string CommandParameter { get; set; }

        public bool IsSelected { get; set; }

        #endregion
        
        #region ICommand Members

        public ICommand ClickCommand
        {
            get
            {
                if (_clickCommand == null)
                    _clickCommand = new RelayCommand(param => this.OnRequestClick(param as string));
                
                
                return _clickCommand;
            }
        }

        private void OnRequestClick(string param)
        {
            // With no subscribers the click is dropped without any error.
            if (RequestClick != null)
            {
                RequestClick(this, new MenuItemEventArgs(param));
            }
        }

        private void OnSelectedIndexChanged()
        {
            if (RequestSelectedItemChanged != null)
                RequestSelectedItemChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
