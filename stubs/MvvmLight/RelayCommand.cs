// Stand-in for GalaSoft.MvvmLight.Command (MvvmLight, not served here): commands handed on to CommunityToolkit.Mvvm.Input.
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    public class RelayCommand : ICommand
    {
        private readonly ICommand _command;

        public RelayCommand(Action execute, bool keepTargetAlive = false)
        {
            _command = new CommunityToolkit.Mvvm.Input.RelayCommand(execute);
        }

        public event EventHandler CanExecuteChanged
        {
            add => _command.CanExecuteChanged += value;
            remove => _command.CanExecuteChanged -= value;
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _command.Execute(parameter);
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly ICommand _command;

        public RelayCommand(Action<T> execute, bool keepTargetAlive = false)
        {
            _command = new CommunityToolkit.Mvvm.Input.RelayCommand<T>(execute);
        }

        public event EventHandler CanExecuteChanged
        {
            add => _command.CanExecuteChanged += value;
            remove => _command.CanExecuteChanged -= value;
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _command.Execute(parameter);
    }
}
