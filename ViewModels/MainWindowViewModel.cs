using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using ReactiveUI;
using Teachers.Models;

namespace Teachers.ViewModels;

/// <summary>
/// Root view model; exposes a shared database context and itself as a static instance.
/// </summary>
public class MainWindowViewModel : ViewModelBase
{
    /// <value>
    /// Подключение БД
    /// </value>
    /// <summary>
    /// One context for the whole app, so every view shares its tracked entities and their
    /// unsaved changes.
    /// </summary>
    public static _43pVelvovelContext myConnection = new();
    /// <value>
    /// Экземпляр класса
    /// </value>
    /// <summary>
    /// Set by the constructor so other view models can swap the main view; it is null until the
    /// window's view model exists.
    /// </summary>
    public static MainWindowViewModel Instance;
    /// <summary>
    /// Создает объект MainWindowViewModel, передает отображаемый интерфейс MenuManager, после чего создает УИ отвечающий за переход
    /// </summary>
    public MainWindowViewModel()
    {
        Instance = this;
        // CurrentView is still null at this point, so MenuManager receives null here.
        MenuManager.UserInterface = CurrentView;
        MenuManager menuManager = MenuManager.GetMenuManager();
        menuManager.ToTeachersView();
    }

    /// <value>
    /// Отображаемый интерфейс
    /// </value>
    private UserControl currentView;
    public UserControl CurrentView
    {
        get => currentView;
        set => this.RaiseAndSetIfChanged(ref currentView, value);
    }
    private UserControl _us = new TeachersView();
    public UserControl Us
    {
        get => _us;
        set => this.RaiseAndSetIfChanged(ref _us, value);
    }

}
