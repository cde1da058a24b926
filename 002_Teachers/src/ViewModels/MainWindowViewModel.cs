using Avalonia.Controls;
using ReactiveUI;
using Teachers.Models;
using Teachers.Views;

namespace Teachers.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by the constructor so other view models can swap the main view; it is null until the
        /// window's view model exists.
        /// </summary>
        public static MainWindowViewModel Instance;
        private UserControl _us = new TeachersView();
        public MainWindowViewModel() 
        {
            Instance = this;
        }
        public UserControl Us
        {
            get => _us; 
            set => this.RaiseAndSetIfChanged(ref _us, value);
        }
        /// <summary>
        /// One context for the whole app, so every view shares its tracked entities and their
        /// unsaved changes.
        /// </summary>
        public static _43pVelvovelContext myConnection = new _43pVelvovelContext();
    }
}
