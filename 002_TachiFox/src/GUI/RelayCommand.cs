using System;
using System.Diagnostics;
using System.Windows.Input;

namespace TachiFox.GUI
{
    /// <summary>
    /// Stellt den RelayCommand für das MVVM-Entwurfsmuster
    /// zur Verfügung.
    /// </summary>
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class RelayCommand : ICommand
    {
        #region Fields
        /// <summary>
        /// Execute
        /// </summary>
        private readonly Action<object> _execute;
        /// <summary>
        /// CanExecute
        /// </summary>
        private readonly Predicate<object> _canExecute;
        #endregion

        #region Constructors

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="RelayCommand" /> Klasse.
        /// </summary>
        /// <param name="execute">The execute.</param>
        public RelayCommand(Action<object> execute) : this(execute, null) { }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="RelayCommand" /> Klasse.
        /// </summary>
        /// <param name="execute">The execute.</param>
        /// <param name="canExecute">The can execute.</param>
        /// <exception cref="System.ArgumentNullException">execute</exception>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null) throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Definiert die Methode, die bestimmt, ob der Befehl in
        /// aktuellem Zustand ausgeführt werden kann.
        /// </summary>
        /// <param name="parameter">Vom Befehl verwendete Daten. Wenn der Befehl
        /// keine Datenübergabe erfordert, kann dieses
        /// Objekt auf null festgelegt werden.</param>
        /// <returns>
        /// true, wenn der Befehl in seinem aktuellen Zustand ausgeführt werden kann, andernfalls false.
        /// </returns>
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A command built without a predicate can always execute.
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Tritt auf, wenn Änderungen auftreten, die sich
        /// auf die Ausführung des Befehls auswirken.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // The handler is passed on to CommandManager, so WPF requeries CanExecute on its own
            // input events and no explicit raise is offered.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Definiert die Methode, die beim Aufrufen des Befehls aufgerufen, oder ausgeführt werden soll.
        /// </summary>
        /// <param name="parameter">Vom Befehl verwendete Daten. Wenn der Befehl
        /// keine Datenübergabe erfordert, kann dieses
        /// Objekt auf null festgelegt werden.
        /// </param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion
    }
}
