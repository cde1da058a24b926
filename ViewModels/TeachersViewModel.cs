using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using ReactiveUI;
using Teachers.Models;

namespace Teachers.ViewModels;

/// <summary>
/// Holds the teacher list shown in the view and rebuilds it from the database on every change to
/// search, filter or sort settings.
/// </summary>
internal class TeachersViewModel : ViewModelBase
{
    /// <value>
    /// Список преподавателей, отображаемых в View
    /// </value>
    private List<Teacher> _teachersList;
    public List<Teacher> TeachersList
    {
        get => _teachersList;
        set => this.RaiseAndSetIfChanged(ref _teachersList, value);
    }

    /// <value>
    /// Список предметов
    /// </value>
    private List<Subject> _subjectList;
    public List<Subject> SubjectList => _subjectList;

    /// <value>
    /// строка поиска
    /// </value>
    /// <summary>
    /// Setting this does not raise change notification, unlike the other filter properties; it only
    /// re-runs the filter.
    /// </summary>
    private string? _searchStr;
    public string SearchStr
    {
        get
        {
            return _searchStr;
        }
        set
        {
            _searchStr = value;
            DoFilter();
        }
    }

    /// <value>
    /// фильтрация по полу 1(жен)
    /// </value>
    private bool isCheckedGender1 = false;
    public bool IsCheckedGender1
    {
        get => isCheckedGender1;
        set
        {

            this.RaiseAndSetIfChanged(ref isCheckedGender1, value);
            DoFilter();
        }

    }
    /// <value>
    /// фильтрация по полу 2(муж)
    /// </value>
    private bool isCheckedGender2 = false;
    public bool IsCheckedGender2
    {
        get => isCheckedGender2;
        set
        {
            this.RaiseAndSetIfChanged(ref isCheckedGender2, value);
            DoFilter();
        }

    }
    /// <value>
    /// Выключение сортировки
    /// </value>
    private bool removeSort = true;
    public bool RemoveSort
    {
        get => removeSort;
        set
        {
            this.RaiseAndSetIfChanged(ref removeSort, value);
            DoFilter();
        }
    }

    /// <value>
    /// Выключение сотрировки по часам
    /// </value>
    private bool removeSortHours = true;
    public bool RemoveSortHours
    {
        get => removeSortHours;
        set
        {
            this.RaiseAndSetIfChanged(ref removeSortHours, value);
            DoFilter();
        }
    }
    /// <value>
    /// фильтрация по номеру телефону
    /// </value>
    private bool isCheckedPhone = false;
    public bool IsCheckedPhone
    {
        get => isCheckedPhone;
        set
        {
            this.RaiseAndSetIfChanged(ref isCheckedPhone, value);
            DoFilter();
        }

    }
    /// <value>
    /// Сортировка по фамилии по возрастанию
    /// </value>
    private bool sortUp = true;
    public bool SortUp
    {
        get => sortUp;
        set
        {
            this.RaiseAndSetIfChanged(ref sortUp, value);
            DoFilter();
        }
    }
    /// <value>
    /// Сортировка по фамили по убыванию
    /// </value>
    private bool sortDown = false;
    public bool SortDown
    {
        get => sortDown;
        set
        {
            this.RaiseAndSetIfChanged(ref sortDown, value);
            DoFilter();
        }
    }

    /// <value>
    /// Сортировка по часам по возрастанию
    /// </value>
    private bool sortUpHours = false;
    public bool SortUpHours
    {
        get => sortUpHours;
        set
        {
            this.RaiseAndSetIfChanged(ref sortUpHours, value);
            DoFilter();
        }
    }
    /// <value>
    /// Сортировка по часам по убыванию
    /// </value>
    private bool sortDownHours = false;
    public bool SortDownHours
    {
        get => sortDownHours;
        set
        {
            this.RaiseAndSetIfChanged(ref sortDownHours, value);
            DoFilter();
        }
    }
    /// <value>
    /// Выбранная сортировка
    /// </value>
    /// <summary>
    /// 0 means no sort, 1 sorts by experience, 2 by surname; other values leave the order as
    /// filtered.
    /// </summary>
    private int selectedSort = 0;
    public int SelectedSort
    {
        get => selectedSort;
        set
        {
            selectedSort = value;
            DoFilter();
        }
    }
    /// <value>
    /// Индикатор, включенная ли сортировка или нет
    /// </value>
    private bool isEnabledSort;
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
    private Subject? selectedSubject = null;
    public Subject SelectedSubject
    {
        get
        {
            if (selectedSubject == null)
            {
                // Until a subject is picked, the placeholder at index 0 is returned, so the list
                // must never be empty.
                return _subjectList[0];
            }
            else return selectedSubject;
        }
        set
        {
            selectedSubject = value;
            DoFilter();
        }
    }

    /// <summary>
    /// Создает объект TeachersViewModel, подгружает список преподавателей
    /// </summary>
    public TeachersViewModel()
    {
        // Index 0 is a placeholder subject with Id 0 meaning "no subject chosen"; the subject
        // filter skips any subject with Id 0.
        _subjectList = new List<Subject> { new Subject { Id = 0, Name = "Предмет не выбран" } }.Concat(MainWindowViewModel.myConnection.Subjects.ToList()).ToList();

        TeachersList = MainWindowViewModel.myConnection.Teachers
                       .Include(x => x.GenderNavigation)
                       .Include(x => x.SubjectsTaughts)
                       .ThenInclude(x => x.IdSubjectNavigation)
                       .Include(x => x.TeacherCourses)
                       .ThenInclude(x => x.IdCourseNavigation).ToList();
    }

    /// <summary>
    /// Reloads all teachers with their gender, subjects and courses, then applies search, filters
    /// and sorts in memory, so CoursesHoursInt has its courses loaded.
    /// </summary>
    private void DoFilter()
    {
        TeachersList = MainWindowViewModel.myConnection.Teachers
            .Include(x => x.GenderNavigation)
            .Include(x => x.SubjectsTaughts)
            .ThenInclude(x => x.IdSubjectNavigation)
            .Include(x => x.TeacherCourses)
            .ThenInclude(x => x.IdCourseNavigation).ToList();

        if (!string.IsNullOrWhiteSpace(_searchStr))
        {
            // Case-insensitive match against the full name, e.g. "иван" matches "Иван Петрович
            // Сидоров".
            TeachersList = TeachersList.Where(x => x.FIO.ToLower().Contains(_searchStr.ToLower())).ToList();
        }
        // When both gender boxes are checked, gender 1 wins.
        if (IsCheckedGender1 || IsCheckedGender2)
        {
            // Writes the field directly, so the view is not notified that RemoveSort changed.
            removeSort = false;
            if (isCheckedGender1) TeachersList = TeachersList.Where(x => x.Gender == 1).ToList();
            else TeachersList = TeachersList.Where(x => x.Gender == 2).ToList();
        }
        if (RemoveSort)
        {
            // Fields are cleared without notification, so the checkboxes may keep showing their
            // old state.
            isCheckedGender1 = false;
            isCheckedGender2 = false;
            // Keeps only teachers with gender 1 or 2; teachers with a null gender are dropped.
            TeachersList = TeachersList.Where(x => x.Gender == 2 || x.Gender == 1).ToList();
        }

        if (IsCheckedPhone)
        {
            TeachersList = TeachersList.Where(x => x.Phone != null && x.Phone != "").ToList();
        }
        if (selectedSubject != null && selectedSubject.Id != 0)
        {
            // Compares subject objects by reference, which relies on the context returning the
            // same tracked instance for the same row.
            TeachersList = TeachersList.Where(x => x.SubjectsTaughts.Any(y => y.IdSubjectNavigation == selectedSubject)).ToList();
        }

        // The hours sort runs before the SelectedSort switch, so choosing sort 1 or 2 replaces
        // this order.
        if (sortUpHours || sortDownHours)
        {
            removeSortHours = false;
            if (sortUpHours)
            {
                TeachersList = TeachersList.OrderBy(x => x.CoursesHoursInt).ToList();
            }
            else
            {
                TeachersList = TeachersList.OrderByDescending(x => x.CoursesHoursInt).ToList();
            }
        }
        if (RemoveSortHours)
        {
            sortUpHours = false;
            sortDownHours = false;
        }
        switch (selectedSort)
        {
            case 0:
                IsEnabledSort = false;
                break;
            case 1:
                IsEnabledSort = true;
                if (sortUp) TeachersList = TeachersList.OrderBy(x => x.Experience).ToList();
                else TeachersList = TeachersList.OrderByDescending(x => x.Experience).ToList();
                break;
            case 2:
                IsEnabledSort = true;
                if (sortUp) TeachersList = TeachersList.OrderBy(x => x.Surname).ToList();
                else TeachersList = TeachersList.OrderByDescending(x => x.Surname).ToList();
                break;
        }
    }

    /// <summary>
    /// Удаляет преподавателя, обновляет список преподавателей
    /// </summary>
    /// <param name="id">Ид преподавателя, которого нужно удалить</param>
    /// <summary>
    /// The teacher is fetched through the context so Remove acts on a tracked entity; First throws
    /// if the id no longer exists.
    /// </summary>
    public async void DeleteTeacher(int id)
    {
        var teacherForDelete = MainWindowViewModel.myConnection.Teachers.First(x => x.Id == id);
        var result = await MessageBoxManager
           .GetMessageBoxStandard("Внимание", $"Вы уверены, что хотите удалить {teacherForDelete.FIO}?", ButtonEnum.YesNo)
           .ShowAsync();
        switch (result)
        {
            case ButtonResult.Yes:
                MainWindowViewModel.myConnection.Teachers.Remove(teacherForDelete);
                MainWindowViewModel.myConnection.SaveChanges();
                // Not awaited: the view is replaced straight away while the message is still
                // showing.
                MessageBoxManager
                   .GetMessageBoxStandard("Успех", $"Учитель {teacherForDelete.FIO} успешно удален!", ButtonEnum.Ok)
                   .ShowAsync();
                // A new view is created so the list is reloaded without the deleted teacher.
                MainWindowViewModel.Instance.CurrentView = new TeachersView();
                break;
            case ButtonResult.No:
                break;
        }
    }
    /// <summary>
    /// Отображает страницу AddTeacherView, для добавления в режиме добавления преподавателя
    /// </summary>
    public void ToAdd()
    {
        MenuManager menuManager = MenuManager.GetMenuManager();
        menuManager.ToAdd();
    }
    /// <summary>
    /// Отображает страницу AddTeacherView, для добавления в режиме обновления преподавателя, в котором сразу загружается информацию о преподавателе
    /// </summary>
    /// <param name="idTeacher"></param>
    public void ToUpdate(int idTeacher)
    {
        MenuManager menuManager = MenuManager.GetMenuManager();
        menuManager.ToUpdate(idTeacher);
    }
}
