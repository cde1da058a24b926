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
    public static _43pVelvovelContext myConnection = new();
    /// <value>
    /// Экземпляр класса
    /// </value>
    public static MainWindowViewModel Instance;
    /// <summary>
    /// Создает объект MainWindowViewModel, отображунлинейный интерфейс, после чего создает УИ отвечающий за переход
    /// </summary>
    public MainWindowViewModel()
    {
        // CurrentView is still null at this point, so MenuManager receives null here.
        MenuManager.UserInterface = CurrentView;
        MenuManager php = MenuManager.GetMenuManager();
        php.ToTeachersView();

        // Set after the first navigation, so code reached from ToTeachersView cannot use Instance
        // yet.
        Instance = this;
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

}
