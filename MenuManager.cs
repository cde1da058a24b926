/*
 * Swaps the view shown in the main window: a single static instance builds a fresh list or
 * add/edit form on each call, and Show stores it in UserInterface before setting it as
 * MainWindowViewModel.Instance.CurrentView.
 */
using Avalonia.Controls;
using Teachers.ViewModels;

namespace Teachers;

/// <summary>
/// Переключает интерфейс, отображаемый в главном окне.
/// </summary>
public class MenuManager
{
    private static readonly MenuManager menuManager = new();

    /// <value>
    /// Текущий интерфейс
    /// </value>
    public static UserControl UserInterface { get; set; }

    public static MenuManager GetMenuManager() => menuManager;

    public void ToTeachersView() => Show(new TeachersView());

    public void ToAdd() => Show(new AddTeacherView());

    public void ToUpdate(int idTeacher) => Show(new AddTeacherView(idTeacher));

    private static void Show(UserControl view)
    {
        UserInterface = view;
        MainWindowViewModel.Instance.CurrentView = view;
    }
}
