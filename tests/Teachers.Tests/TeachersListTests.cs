/*
 * Checks the teacher list view headlessly. Each test starts a fresh seeded database through
 * TestApp.Start, sets search, filter and sort controls directly and reads the resulting order from
 * the ListBox's ItemsSource. The helpers Control, Click and Surnames are also used by
 * TeacherFormTests through using static. The delete and navigation tests press buttons and rely on
 * TestApp answering the message boxes, with Pump running the queued answers.
 */
using System.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.VisualTree;
using Teachers.Models;
using Teachers.ViewModels;
using Xunit;

namespace Teachers.Tests;

public class TeachersListTests
{
    /// <summary>
    /// Matches only when Content is this exact string, so a button whose content is another control
    /// is never found.
    /// </summary>
    internal static T Control<T>(Control root, string content) where T : ContentControl
        => root.GetLogicalDescendants().OfType<T>().First(c => c.Content as string == content);

    /// <summary>Does what a press of the button does: its Click handlers, then its command.</summary>
    internal static void Click(Control root, string content)
    {
        // Pump first, so that work queued by earlier steps, such as a view swap, has run before
        // the button is looked up.
        TestApp.Pump();
        var button = Control<Button>(root, content);
        // Raising ClickEvent runs only the Click handlers; Avalonia runs the Command from the
        // button's own click handling, so it is executed by hand on the next line.
        button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        button.Command?.Execute(button.CommandParameter);
    }

    /// <summary>
    /// Reads ItemsSource, not the rendered rows, so it gives the view model's filtered and sorted
    /// list; Single throws unless the view has exactly one ListBox.
    /// </summary>
    internal static string[] Surnames(MainWindowViewModel main)
        => main.CurrentView.GetLogicalDescendants().OfType<ListBox>().Single().ItemsSource!
            .Cast<Teacher>().Select(t => t.Surname!).ToArray();

    [AvaloniaFact]
    public void Start_ShowsTheTeachersOfTheDatabase()
    {
        var main = TestApp.Start();
        TestApp.Pump();

        Assert.IsType<TeachersView>(main.CurrentView);
        Assert.Equal(new[] { "Иванов", "Петрова", "Сидоров" }, Surnames(main));
        var texts = main.CurrentView.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text).ToList();
        Assert.Contains("Иван Иванович Иванов", texts);
        Assert.Contains(" Мужской", texts);
        Assert.Contains(" 12.05.1980 года", texts);
        // Under the split that Exp tests below, 150 months gives 12 years and 6 months.
        Assert.Contains(" 12 лет 6 месяцев ", texts);
        Assert.Contains(" ivanov@school.example", texts);
        Assert.Contains(" 89001234567", texts);
        // The seeded courses of the first teacher add up to 108 hours.
        Assert.Contains("Курсы в общем объеме 108 часов:", texts);
        Assert.Contains("- Методика преподавания", texts);
        Assert.Contains("- Физика", texts);
    }

    [AvaloniaFact]
    public void Search_KeepsMatchingFullNamesInAnyCase()
    {
        var main = TestApp.Start();
        var search = main.CurrentView.GetLogicalDescendants().OfType<TextBox>().Single();

        // An all-capitals query still matches, so the search ignores case; clearing it brings back
        // all three teachers.
        search.Text = "ИВАН";
        Assert.Equal(new[] { "Иванов" }, Surnames(main));
        search.Text = "";
        Assert.Equal(3, Surnames(main).Length);
    }

    [AvaloniaFact]
    public void GenderFilter_ShowsMenWomenOrAll()
    {
        var main = TestApp.Start();

        Control<RadioButton>(main.CurrentView, "Мужчины").IsChecked = true;
        Assert.Equal(new[] { "Иванов", "Сидоров" }, Surnames(main));
        Control<RadioButton>(main.CurrentView, "Женщины").IsChecked = true;
        Assert.Equal(new[] { "Петрова" }, Surnames(main));
        // Checking the all-genders option lifts the gender filter and restores the full seeded
        // order.
        Control<RadioButton>(main.CurrentView, "Все").IsChecked = true;
        Assert.Equal(new[] { "Иванов", "Петрова", "Сидоров" }, Surnames(main));
    }

    [AvaloniaFact]
    public void PhoneFilter_KeepsTeachersWithAPhone()
    {
        var main = TestApp.Start();

        // The teacher without a phone is dropped.
        Control<CheckBox>(main.CurrentView, "Есть номер телефона").IsChecked = true;
        Assert.Equal(new[] { "Иванов", "Сидоров" }, Surnames(main));
    }

    [AvaloniaFact]
    public void SubjectFilter_KeepsTeachersOfTheSubject()
    {
        var main = TestApp.Start();
        var subjects = main.CurrentView.GetLogicalDescendants().OfType<ComboBox>()
            .First(c => c.ItemsSource is System.Collections.Generic.List<Subject>);

        subjects.SelectedItem = subjects.ItemsSource!.Cast<Subject>().Single(s => s.Name == "Математика");
        Assert.Equal(new[] { "Иванов", "Сидоров" }, Surnames(main));
        // Index 0 is a placeholder Subject that clears the filter rather than matching teachers
        // who have no subject.
        subjects.SelectedIndex = 0;
        Assert.Equal("Предмет не выбран", ((Subject)subjects.SelectedItem!).Name);
        Assert.Equal(3, Surnames(main).Length);
    }

    [AvaloniaFact]
    public void Sort_ByExperienceOrSurname_UpOrDown_EnabledOnlyWithASort()
    {
        var main = TestApp.Start();
        // The sort box is the only ComboBox without an ItemsSource, as its entries are declared in
        // the view.
        var sort = main.CurrentView.GetLogicalDescendants().OfType<ComboBox>().First(c => c.ItemsSource == null);
        var directions = Control<RadioButton>(main.CurrentView, "По убыванию").GetLogicalParent<StackPanel>()!;
        Assert.False(directions.IsEnabled);

        // Index 1 sorts by experience, ascending at first; the descending radio then reverses that
        // order.
        sort.SelectedIndex = 1;
        Assert.True(directions.IsEnabled);
        Assert.Equal(new[] { "Петрова", "Иванов", "Сидоров" }, Surnames(main));
        Control<RadioButton>(directions, "По убыванию").IsChecked = true;
        Assert.Equal(new[] { "Сидоров", "Иванов", "Петрова" }, Surnames(main));
        // Index 2 sorts by surname and keeps the descending direction, giving the surnames in
        // reverse alphabetical order.
        sort.SelectedIndex = 2;
        Assert.Equal(new[] { "Сидоров", "Петрова", "Иванов" }, Surnames(main));
        sort.SelectedIndex = 0;
        Assert.False(directions.IsEnabled);
    }

    [AvaloniaFact]
    public void HoursSort_OrdersByTotalCourseHours()
    {
        var main = TestApp.Start();
        // Skip(2) passes over the direction pair of the main sort, so this depends on the hours
        // pair coming second in logical order.
        var hours = main.CurrentView.GetLogicalDescendants().OfType<RadioButton>()
            .Where(r => r.Content as string == "По возрастанию" || r.Content as string == "По убыванию").Skip(2).ToList();

        hours[0].IsChecked = true;
        Assert.Equal(new[] { "Петрова", "Иванов", "Сидоров" }, Surnames(main));
        hours[1].IsChecked = true;
        Assert.Equal(new[] { "Сидоров", "Иванов", "Петрова" }, Surnames(main));
    }

    [AvaloniaFact]
    public void Delete_AsksThenDeletesTheTeacherWithTheirLinks()
    {
        var main = TestApp.Start();
        var list = main.CurrentView;

        // The answer is set before the click, because TestApp answers each message box as soon as
        // its window opens.
        TestApp.Answer = "No";
        Click(list, "Удалить");
        TestApp.Pump();
        Assert.Equal("Вы уверены, что хотите удалить Иван Иванович Иванов?", TestApp.Messages.Single());
        Assert.Equal(3, TestApp.Db().Teachers.Count());

        TestApp.Answer = "Yes";
        Click(list, "Удалить");
        TestApp.Pump();
        Assert.Contains("Учитель Иван Иванович Иванов успешно удален!", TestApp.Messages);
        using var db = TestApp.Db();
        Assert.Null(db.Teachers.Find(1));
        Assert.Empty(db.TeacherCourses.Where(tc => tc.IdTeacher == 1));
        Assert.Empty(db.SubjectsTaughts.Where(st => st.IdTeacher == 1));
        // A successful delete swaps in a new list view, which shows the two teachers left.
        Assert.NotSame(list, main.CurrentView);
        Assert.Equal(new[] { "Петрова", "Сидоров" }, Surnames(main));
    }

    [AvaloniaFact]
    public void EditAndAddButtons_OpenTheForm()
    {
        var main = TestApp.Start();

        Click(main.CurrentView, "Редактировать");
        var edit = Assert.IsType<AddTeacherView>(main.CurrentView);
        var form = (AddTeacherViewModel)edit.DataContext!;
        Assert.Equal("Иванов", form.NewTeacher.Surname);
        Assert.Equal(2, form.CoursesTable.Count);

        // The add button lives on the list view, so a new list view is put back after the edit
        // form.
        main.CurrentView = new TeachersView();
        Click(main.CurrentView, "Добавить учителя");
        form = (AddTeacherViewModel)Assert.IsType<AddTeacherView>(main.CurrentView).DataContext!;
        // Id 0 marks a teacher not yet saved, so the add button opens an empty form.
        Assert.Equal(0, form.NewTeacher.Id);
    }

    [Fact]
    public void Exp_WordsYearsAndMonths()
    {
        // The five cases cover each Russian word form: 1 and 21 take the singular, 2 takes the
        // form for two to four, and 5 and 11 take the plural, 11 being an exception even though it
        // ends in 1.
        Assert.Equal("1 год 0 месяцев ", new Teacher { Experience = 12 }.Exp);
        Assert.Equal("2 года 2 месяца ", new Teacher { Experience = 26 }.Exp);
        Assert.Equal("5 лет 1 месяц ", new Teacher { Experience = 61 }.Exp);
        Assert.Equal("11 лет 5 месяцев ", new Teacher { Experience = 137 }.Exp);
        Assert.Equal("21 год 11 месяцев ", new Teacher { Experience = 263 }.Exp);
    }

    [AvaloniaFact]
    public void CoursesHours_SumsDurations_AndTheSortSumSkipsACourseWithoutOne()
    {
        var main = TestApp.Start();
        var teacher = ((TeachersViewModel)main.CurrentView.DataContext!).TeachersList.First();
        Assert.Equal("Курсы в общем объеме 108 часов:", teacher.CoursesHours);

        using (var db = TestApp.Db())
        {
            // The new link is saved through a separate context, and its course has no Duration.
            db.Add(new TeacherCourse { IdTeacher = teacher.Id, IdCourseNavigation = new Course { Name = "Без часов" } });
            db.SaveChanges();
        }
        // The total stays at 108, so a course without a duration adds nothing to the sum used for
        // sorting.
        Assert.Equal(108, teacher.CoursesHoursInt);
    }
}
