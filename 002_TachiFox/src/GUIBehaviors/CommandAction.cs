using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using System.Windows.Interactivity;

namespace TachiFox.GUIBehaviors
{
    // Summary:
    //     Calls a System.Windows.Input.ICommand when it is invoked.
    public class CommandAction : TargetedTriggerAction<FrameworkElement>, ICommandSource
    {
        #region Fields
        // Summary:
        //     Identifies the Microsoft.Windows.Interactivity.CommandAction.CommandParameter
        //     dependency property.
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(CommandAction), new PropertyMetadata());
        //
        // Summary:
        //     Identifies the  Microsoft.Windows.Interactivity.CommandAction.CommandTarget
        //     dependency property.
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CommandAction), new PropertyMetadata());
        //
        // Summary:
        //     Identifies the Microsoft.Windows.Interactivity.CommandAction.Command dependency
        //     property.
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandAction), new PropertyMetadata((ICommand)null, new PropertyChangedCallback(CommandAction.OnCommandChanged)));
        //
        // Summary:
        //     Identifies the Microsoft.Windows.Interactivity.CommandAction.SyncOwnerIsEnabled
        //     dependency property.
        public static readonly DependencyProperty SyncOwnerIsEnabledProperty = DependencyProperty.Register("SyncOwnerIsEnabled", typeof(bool), typeof(CommandAction), new PropertyMetadata());
        //
        // Summary:
        //     Backs the  Microsoft.Windows.Interactivity.CommandAction.CanExecuteChanged
        //     event.
        private EventHandler CanExecuteChangedHandler;
        #endregion

        #region Private

        // Summary:
        //     Responds to changes in the System.Windows.Input.ICommand property. This method unhooks
        //     the handler that is connected to the System.Windows.Input.ICommand.CanExecuteChanged
        //     event of the current System.Windows.Input.ICommand, and then it hooks up
        //     a new handler to the new value in the System.Windows.Input.ICommand property.
        //
        // Parameters:
        //   oldCommand:
        //     The old value of the System.Windows.Input.ICommand property.
        //
        //   newCommand:
        //     The new value of the System.Windows.Input.ICommand property.
        private void OnCommandChanged(ICommand oldCommand, ICommand newCommand)
        {
            // Unhooking first keeps a replaced command from still raising CanExecuteChanged into
            // this action and toggling IsEnabled after the swap.
            if (oldCommand != null)
                this.UnhookCommand(oldCommand);
            // Setting Command to null leaves IsEnabled at whatever the last command reported,
            // because UnhookCommand's update returns early once Command is null.
            if (newCommand == null)
                return;
            this.HookCommand(newCommand);
        }
        // Summary:
        //     Disconnects the handler that is connected to the System.Windows.Input.ICommand.CanExecuteChanged
        //     event of the specified command.
        //
        // Parameters:
        //   command:
        //     The command to disconnect the handler from.
        void UnhookCommand(System.Windows.Input.ICommand command)
        {
            // This removes the handler stored by the last HookCommand, so it only matches while
            // that field still holds the instance that was added to this command.
            command.CanExecuteChanged -= CanExecuteChangedHandler;
            // By the time this runs, the Command property already holds the new value, so the
            // update reflects the new command, or returns at once when it is null.
            UpdateCanExecute();
        }

        #endregion

        #region Properties
        // Summary:
        //     Gets or sets the command to invoke when this action is invoked.
        [Category("Command Properties")]
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }

            set { SetValue(CommandProperty, value); }
        }
        //
        // Summary:
        //     Gets or sets a parameter that is passed to the System.Windows.Input.ICommand
        //     when it is invoked.
        [Category("Command Properties")]
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }

            set { SetValue(CommandParameterProperty, value); }
        }
        //
        // Summary:
        //     Gets or sets the element on which to raise the specified command.
        [Category("Command Properties")]
        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }

            set { SetValue(CommandTargetProperty, value); }
        }
        //
        // Summary:
        //     Gets or sets a value indicating whether setting the System.Windows.UIElement.IsEnabled
        //     property on the owning element should immediately be reflected in the owning
        //     element.
        [Category("Command Properties")]
        public bool SyncOwnerIsEnabled
        {
            get { return (bool)GetValue(SyncOwnerIsEnabledProperty); }

            set { SetValue(SyncOwnerIsEnabledProperty, value); }
        }
        #endregion

        #region Methods

        #region Static Methods
        // Summary:
        //     Called when the value of the  Microsoft.Windows.Interactivity.CommandAction.Command
        //     property is changed.
        //
        // Parameters:
        //   d:
        //     The dependency object upon which this callback occurs.
        //
        //   e:
        //     Data representing any state change.
        /// <summary>
        /// Called when the value of the  Microsoft.Windows.Interactivity.CommandAction.Command
        /// property is changed.
        /// </summary>
        /// <param name="d">The dependency object upon which this callback occurs.</param>
        /// <param name="e">Data representing any state change.</param>
        static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast holds because the callback is only registered on CommandProperty of
            // CommandAction.
            CommandAction o = (CommandAction)d;
            o.OnCommandChanged((ICommand)e.OldValue, (ICommand)e.NewValue);
        }
        #endregion

        #region Private

        // Summary:
        //     The method to handle the System.Windows.Input.ICommand.CanExecuteChanged
        //     event.
        //
        // Parameters:
        //   sender:
        //     The object raising the event.
        //
        //   e:
        //     The data for this event.
        void OnCanExecuteChanged(object sender, EventArgs e)
        {
            UpdateCanExecute();
        }

        // Summary:
        //     Connects a handler to the System.Windows.Input.ICommand.CanExecuteChanged
        //     event of the specified command. Then the handler calls the Microsoft.Windows.Interactivity.CommandAction.UpdateCanExecute()
        //     method.
        //
        // Parameters:
        //   command:
        //     The command to connect the handler to.
        void HookCommand(ICommand command)
        {
            // A fresh delegate is stored on each hook so the next UnhookCommand can remove exactly
            // this handler.
            CanExecuteChangedHandler = new EventHandler(OnCanExecuteChanged);
            command.CanExecuteChanged += CanExecuteChangedHandler;
            // Evaluates once immediately so the enabled state is right before the command ever
            // raises CanExecuteChanged.
            UpdateCanExecute();
        }

        // Summary:
        //     Updates whether or not the System.Windows.UIElement that is hosting this
        //     action (specified by the System.Windows.Interactivity.TargetedTriggerAction`1.Target
        //     property) is disabled when the System.Windows.Input.ICommand for this action
        //     cannot execute. Even if the System.Windows.Input.ICommand cannot execute,
        //     if the Microsoft.Windows.Interactivity.CommandAction.SyncOwnerIsEnabled property
        //     is true, setting the System.Windows.UIElement.IsEnabled property on the
        //     hosting object will take precedence.
        /// <summary>
        /// Updates whether or not the System.Windows.UIElement that is hosting this
        /// action (specified by the System.Windows.Interactivity.TargetedTriggerAction`1.Target
        /// property) is disabled when the System.Windows.Input.ICommand for this action
        /// cannot execute. Even if the System.Windows.Input.ICommand cannot execute,
        /// if the Microsoft.Windows.Interactivity.CommandAction.SyncOwnerIsEnabled property
        /// is true, setting the System.Windows.UIElement.IsEnabled property on the
        /// hosting object will take precedence.
        /// </summary>
        void UpdateCanExecute()
        {
            // With no command the enabled state is left untouched rather than forced to false.
            if (Command == null)
                return;

            // Routed commands need CommandTarget to find their binding in the element tree; plain
            // commands only take the parameter.
            RoutedCommand command = Command as RoutedCommand;
            if (command != null)
                IsEnabled = command.CanExecute(CommandParameter, CommandTarget);
            else
                IsEnabled = Command.CanExecute(CommandParameter);

            // The owner element is only pushed when opted in, so by default a disabled command
            // disables only this action, not the visible control.
            if (Target != null && SyncOwnerIsEnabled)
                Target.IsEnabled = IsEnabled;
        }
        #endregion

        #region Protected

        // Summary:
        //     Invokes the action.
        //
        // Parameters:
        //   parameter:
        //     The parameter to the action. If the action does not require a parameter, the
        //     parameter may be set to null.
        protected override void Invoke(object parameter)
        {
            // Invoking without a command is a silent no-op; the trigger's own parameter is ignored
            // in favour of CommandParameter.
            if (Command != null)
            {
                RoutedCommand command = Command as RoutedCommand;
                if (command != null)
                    command.Execute(CommandParameter, CommandTarget);
                else
                    Command.Execute(CommandParameter);
            }
        }
        #endregion
        #endregion
    }
}
