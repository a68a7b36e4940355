/*
 * A Freezable that forwards ICommand calls to the command in its Command dependency property, so a
 * command can be declared as a resource and bound wherever an ICommand is expected.
 */
using System;
using System.Windows;
using System.Windows.Input;
namespace Evravel.ViewUtils
{
    public class CommandReference : Freezable, ICommand
    {
        public CommandReference()
        {
        }

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandReference), new PropertyMetadata(new PropertyChangedCallback(OnCommandChanged)));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Reports false while no command is set.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return (Command != null) && (Command.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            Command.Execute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        private void OnCommandCanExecuteChanged(object sender, EventArgs e)
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, e);
        }

        /// <summary>
        /// Runs whenever Command changes, moving the CanExecuteChanged subscription from the old
        /// command to the new one.
        /// </summary>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CommandReference commandReference = d as CommandReference;
            ICommand oldCommand = e.OldValue as ICommand;
            ICommand newCommand = e.NewValue as ICommand;

            if (oldCommand != null)
            {
                oldCommand.CanExecuteChanged -= commandReference.OnCommandCanExecuteChanged;
            }

            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += commandReference.OnCommandCanExecuteChanged;
            }
        }

        /// <summary>
        /// Freezable requires this factory so that WPF can clone the instance.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new CommandReference();
        }
    }
}
