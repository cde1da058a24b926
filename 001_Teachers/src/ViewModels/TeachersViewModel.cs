using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using ReactiveUI;
using System.Collections.Generic;
using Teachers.Models;

namespace Teachers.ViewModels;

/// <summary>
/// Lists teachers and holds the sort and filter state for the teachers view.
/// </summary>
class TeachersViewModel : ViewModelBase
{
    /// <value>
    /// Список преподавателей в SQL - формате
    /// </value>
    private List<Teacher> TeachersListSQL = [];
    /// <value>
    /// Список преподавателей, отображаемых в View
    /// </value>
    private List<Teacher> teachersList;
    public List<Teacher> TeachersList
    {
        get => teachersList;
        set
        {
            this.RaiseAndSetIfChanged(ref teachersList, value);
        }
    }
    /// <value>
    /// Список предметов
    /// </value>
    public List<Subject> SubjectList { get => [.. MainWindowViewModel.myConnection.Subjects]; }

    /// <value>
    /// строка поиска
    /// </value>
    private string searchStr;
    public string SearchStr
    {
        get => searchStr;
        set
        {
            this.RaiseAndSetIfChanged(ref searchStr, value);
        }
    }
    /// <value>
    /// фильтрация по полу 1(жен)
    /// </value>
    private bool isCheckedGender1;
    public bool IsCheckedGender1
    {
        get => isCheckedGender1;
        set
        {
            this.RaiseAndSetIfChanged(ref isCheckedGender1, value);
        }
    }
    /// <value>
    /// фильтрация по полу 2(муж)
    /// </value>
    private bool isCheckedGender2;
    public bool IsCheckedGender2
    {
        get => isCheckedGender2;
        set
        {
            this.RaiseAndSetIfChanged(ref isCheckedGender2, value);
        }
    }
    /// <value>
    /// фильтрация по номеру телефону
    /// </value>
    private bool isCheckedPhone;
    public bool IsCheckedPhone
    {
        get => isCheckedPhone;
        set
        {
            this.RaiseAndSetIfChanged(ref isCheckedPhone, value);
        }
    }
    /// <value>
    /// Выключение сортировки
    /// </value>
    private bool removeSort;
    public bool RemoveSort
    {
        get => removeSort;
        set
        {
            this.RaiseAndSetIfChanged(ref removeSort, value);
            // SelectedSort codes: 0 none, 1/-1 by surname up/down, 2/-2 by course hours up/down; a
            // false value leaves the code unchanged.
            if (value)
            {
                SelectedSort = 0;
            }
        }
    }
    /// <value>
    /// Выключение сотрировки по часам
    /// </value>
    private bool removeSortHours;
    public bool RemoveSortHours
    {
        get => removeSortHours;
        set
        {
            this.RaiseAndSetIfChanged(ref removeSortHours, value);
            if (value)
            {
                SelectedSort = 0;
            }
        }
    }
    /// <value>
    /// Сортировка по фамилии по возрастанию
    /// </value>
    private bool sortUp;
    public bool SortUp
    {
        get => sortUp;
        set
        {
            this.RaiseAndSetIfChanged(ref sortUp, value);
            if (value)
            {
                SelectedSort = 1;
            }
        }
    }
    /// <value>
    /// Сортировка по фамили по убыванию
    /// </value>
    private bool sortDown;
    public bool SortDown
    {
        get => sortDown;
        set
        {
            this.RaiseAndSetIfChanged(ref sortDown, value);
            if (value)
            {
                SelectedSort = -1;
            }
        }
    }
    /// <value>
    /// Сортировка по часам по возрастанию
    /// </value>
    private bool sortUpHours;
    public bool SortUpHours
    {
        get => sortUpHours;
        set
        {
            this.RaiseAndSetIfChanged(ref sortUpHours, value);
            if (value)
            {
                SelectedSort = 2;
            }
        }
    }
    /// <value>
    /// Сортировка по часам по убыванию
    /// </value>
    private bool sortDownHours;
    public bool SortDownHours
    {
        get => sortDownHours;
        set
        {
            this.RaiseAndSetIfChanged(ref sortDownHours, value);
            if (value)
            {
                SelectedSort = -2;
            }
        }
    }
    /// <value>
    /// Выбранная сортировка
    /// </value>
    private int selectedSort;
    public int SelectedSort
    {
        get => selectedSort;
        set
        {
            this.RaiseAndSetIfChanged(ref selectedSort, value);
        }
    }
    /// <value>
    /// Индикатор, включенная ли сортировка или нет
    /// </value>
    private bool isEnabledSort = true;
    public bool IsEnabledSort
    {
        get => isEnabledSort;
        set
        {
            this.RaiseAndSetIfChanged(ref isEnabledSort, value);
        }
    }
    /// <value>
    /// Выбранный предмет в фильтрации
    /// </value>
    private Subject selectedSubject;
    public Subject SelectedSubject
    {
        get => selectedSubject;
        set
        {
            this.RaiseAndSetIfChanged(ref selectedSubject, value);
        }
    }
    /// <summary>
    /// Создает объект TeachersViewModel, подгружает список преподавателей
    /// </summary>
    public TeachersViewModel()
    {
        // Loads every teacher from the shared context at once.
        TeachersListSQL = [.. MainWindowViewModel.myConnection.Teachers];
        TeachersList = TeachersListSQL;

        IsCheckedGender1 = true;
        IsCheckedGender2 = true;
        // Both "no sort" options start on, giving SelectedSort 0.
        RemoveSort = true;
        RemoveSortHours = true;
        IsCheckedPhone = true;

        // Id -1 marks the "all subjects" choice, which no database subject has.
        SelectedSubject = new()
        {
            Id = -1,
            Name = "Все предметы",
        };
    }
    /// <summary>
    /// Удаляет преподавателя, обновляет список преподавателей
    /// </summary>
    /// <param name="id">Ид преподавателя, которого нужно удалить</param>
    public async void DeleteTeacher(int id)
    {
        var box = MessageBoxManager.GetMessageBoxStandard("Отмена", "Удалить запись?",
        ButtonEnum.YesNo, Icon.Question);

        ButtonResult result = await box.ShowWindowDialogAsync(MainWindowViewModel.Instance.CurrentView.Parent as Window);
        // Only No cancels; closing the box otherwise continues with the delete.
        if (result == ButtonResult.No)
        {
            return;
        }
        // Find returns null for an unknown id, and Remove then throws.
        MainWindowViewModel.myConnection.Remove(MainWindowViewModel.myConnection.Teachers.Find(id));
        // Link rows use ClientSetNull, so deleting a teacher who still has links can be refused by
        // the database.
        MainWindowViewModel.myConnection.SaveChanges();
        // Reloaded from the context so the list reflects the deletion.
        TeachersListSQL = [.. MainWindowViewModel.myConnection.Teachers];
        TeachersList = TeachersListSQL;


    }
    /// <summary>
    /// Отображает страницу AddTeacherView, для добавления в режиме добавления преподавателя
    /// </summary>
    public void ToAdd()
    {
        MenuManager toAdd = MenuManager.GetMenuManager();
        toAdd.ToAdd();
    }
    /// <summary>
    /// Отображает страницу AddTeacherView, для добавления в режиме обновления преподавателя, в котором сразу загружается информацию о преподавателе
    /// </summary>
    /// <param name="idTeacher"></param>
    public void ToUpdate(int idTeacher)
    {
        MenuManager toUpdate = MenuManager.GetMenuManager();
        toUpdate.ToUpdate(idTeacher);
    }
}
