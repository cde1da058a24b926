/*
 * Saves the course held in the AddTeacherViewModel data context through a fresh database context,
 * then calls ToTeachersView on the menu manager. Any exception from the cast, the save or the
 * navigation lands in one catch. The catch always shows the same duplicate-assignment text, in one
 * of two ways. If the shared context in MainWindowViewModel counts zero courses, it shows a modal
 * error box; otherwise it shows an Indication message.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using System;
using System.Linq;
using Teachers.Models;
using Teachers.ViewModels;

namespace Teachers;

public partial class AddCourseView : UserControl
{
    public AddCourseView()
    {
        InitializeComponent();
    }

    public async void AddCourse()
    {
        try
        {
            // The context is disposed when the block ends, so the added course is tracked by it
            // alone and not by the shared MainWindowViewModel context.
            using (var myConnection = new _43pVelvovelContext())
            {
                var newCourse = ((AddTeacherViewModel)DataContext!).NewCourse;
                myConnection.Add(newCourse);
                myConnection.SaveChanges();
                MenuManager menuManager = MenuManager.GetMenuManager();
                menuManager.ToTeachersView();
            }
        }
        catch (Exception ex)
        {
            // Отображаем заметное всплывающее окно, если это первый курс
            if (MainWindowViewModel.myConnection.Courses.Count() == 0)
            {
                var box = MessageBoxManager.GetMessageBoxStandard("Ошибка", "Выбранный курс уже назначен преподавателю с таким же временем оказания услуг",
                    ButtonEnum.Ok, MsBox.Avalonia.Enums.Icon.Error);

                await box.ShowWindowDialogAsync(MainWindowViewModel.Instance.CurrentView.Parent as Window);
            }
            // Отображаем не мешающее уведомление, если курсов предостаточно
            else
            {
                Indication indication = new Indication();
                await indication.ShowMessage("Выбранный курс уже назначен преподавателю с таким же временем оказания услуг");
            }
        }

    }
}
