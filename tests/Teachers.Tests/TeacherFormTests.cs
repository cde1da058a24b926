/*
 * Drives the add and edit teacher form headlessly, using TestApp for a fresh seeded database and
 * answered message boxes, and the Click and Surnames helpers of TeachersListTests. Each test finds
 * fields by watermark and pickers by the type of their item list, presses buttons, then calls Pump
 * so the queued dialog answers and saves run. It then checks the view model, the recorded message
 * texts and a fresh context's read of the database. The last test checks DateConverter alone,
 * without any window.
 */
using System;
using System.Globalization;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Controls.Notifications;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.VisualTree;
using Microsoft.EntityFrameworkCore;
using Teachers.Converters;
using Teachers.Models;
using Teachers.ViewModels;
using Xunit;
using static Teachers.Tests.TeachersListTests;

namespace Teachers.Tests;

public class TeacherFormTests
{
    /// <summary>
    /// First throws when no TextBox has this watermark, so a renamed watermark fails the test at
    /// lookup rather than later.
    /// </summary>
    private static TextBox Field(Control form, string watermark)
        => form.GetLogicalDescendants().OfType<TextBox>().First(t => t.Watermark as string == watermark);

    /// <summary>
    /// Pickers are told apart only by their ItemsSource being a List of T, so two pickers over one
    /// entity type would both resolve to the first.
    /// </summary>
    private static ComboBox Picker<T>(Control form)
        => form.GetLogicalDescendants().OfType<ComboBox>().First(c => c.ItemsSource is System.Collections.Generic.List<T>);

    /// <summary>
    /// Setting SelectedItem is enough for the form to react; in the add test a picked course moves
    /// into CoursesTable and drops out of CoursesL.
    /// </summary>
    private static void Pick<T>(Control form, Func<T, bool> which)
    {
        var picker = Picker<T>(form);
        picker.SelectedItem = picker.ItemsSource!.Cast<T>().First(which);
    }

    /// <summary>
    /// The add button swaps main.CurrentView, so the form is read after the click, not before.
    /// </summary>
    private static Control OpenEmptyForm(MainWindowViewModel main)
    {
        Click(main.CurrentView, "Добавить учителя");
        return main.CurrentView;
    }

    /// <summary>
    /// Fills every field the save validation checks, so that a test can break just one of them: 40
    /// months is inside the 0 to 100 range and the phone is all digits.
    /// </summary>
    private static void FillValid(Control form)
    {
        Field(form, "Фамилия").Text = "Кузнецова";
        Field(form, "Имя").Text = "Мария";
        Field(form, "Отчество").Text = "Олеговна";
        Pick<Gender>(form, g => g.Gender1 == "Женский");
        // The DatePicker is the only one on the form; the date is given at midnight UTC and is
        // expected back as 1989-10-12 on the saved row.
        form.GetLogicalDescendants().OfType<DatePicker>().Single().SelectedDate = new DateTimeOffset(1989, 10, 12, 0, 0, 0, TimeSpan.Zero);
        Field(form, "Опыт (месяцев)").Text = "40";
        Field(form, "Почта").Text = "kuz@school.example";
        Field(form, "Телефон").Text = "89005556677";
    }

    [AvaloniaFact]
    public void Add_SavesTheTeacherWithEachPickedLinkOnce()
    {
        var main = TestApp.Start();
        var form = OpenEmptyForm(main);
        FillValid(form);
        Pick<Course>(form, c => c.Name == "Методика преподавания");
        Pick<Course>(form, c => c.Name == "Оказание первой помощи");
        Pick<Subject>(form, s => s.Name == "Физика");
        var viewModel = (AddTeacherViewModel)form.DataContext!;
        Assert.Equal(2, viewModel.CoursesTable.Count);
        Assert.DoesNotContain(viewModel.CoursesL, c => c.Name == "Методика преподавания");
        // Click takes the first x button, which belongs to the first picked course, so only the
        // second course is left and the first returns to the choices.
        Click(form, "x");
        Assert.Equal("Оказание первой помощи", viewModel.CoursesTable.Single().IdCourseNavigation.Name);
        Assert.Contains(viewModel.CoursesL, c => c.Name == "Методика преподавания");

        Click(form, "Добавить учителя");
        TestApp.Pump();

        // Exactly two texts are expected: the confirmation, which TestApp answers Yes by default,
        // and the success notice.
        Assert.Equal(new[] { "Добавить учителя преподавателя?", "Учитель успешно добавлен!" }, TestApp.Messages);
        using var db = TestApp.Db();
        var saved = db.Teachers.Include(t => t.TeacherCourses).Include(t => t.SubjectsTaughts).Single(t => t.Surname == "Кузнецова");
        Assert.Equal((1, new DateTime(1989, 10, 12), 40, "89005556677"), (saved.Gender!.Value, saved.Birthday!.Value, saved.Experience!.Value, saved.Phone));
        // One id in each sequence shows that each link was written once and that the removed
        // course left no row.
        Assert.Equal(new[] { 3 }, saved.TeacherCourses.Select(tc => tc.IdCourse));
        Assert.Equal(new[] { 2 }, saved.SubjectsTaughts.Select(st => st.IdSubject));
        Assert.IsType<TeachersView>(main.CurrentView);
        Assert.Contains("Кузнецова", Surnames(main));
    }

    [AvaloniaFact]
    public void ValidationAndSaveErrors_AreShownAndSaveNothing()
    {
        var main = TestApp.Start();
        var form = OpenEmptyForm(main);

        Click(form, "Добавить учителя");
        TestApp.Pump();
        // An empty form yields one message that lists every failed check, each ending in a
        // newline, and no confirmation is asked.
        Assert.Equal("Введите фамилию\nВведите Имя\nВ номере телефона должны быть только цифры\nПоставьте дату рождения\nВыберите пол\nВведите опыт работы, от 0 до 100\n",
            TestApp.Messages.Single());

        FillValid(form);
        Field(form, "Телефон").Text = "8900-555";
        Click(form, "Добавить учителя");
        TestApp.Pump();
        // With all other fields valid, only the phone line remains in the message.
        Assert.Equal("В номере телефона должны быть только цифры\n", TestApp.Messages.Last());

        // A row that the database rejects after the Yes answer is reported, not lost in silence.
        TestApp.Execute(Environment.GetEnvironmentVariable("TEACHERS_DB")!,
            "CREATE TRIGGER reject BEFORE INSERT ON Teacher BEGIN SELECT RAISE(ABORT, 'rejected'); END");
        // Digits again, so validation passes and the confirmation is reached before the trigger
        // makes the insert fail.
        Field(form, "Телефон").Text = "89005556677";
        Click(form, "Добавить учителя");
        TestApp.Pump();
        Assert.Equal("Добавить учителя преподавателя?", TestApp.Messages[^2]);
        // The text expected here is the start of the message Entity Framework Core gives when
        // SaveChanges fails.
        Assert.StartsWith("An error occurred while saving", TestApp.Messages[^1]);
        // The count stays at the seeded three and the form stays open, so nothing was written and
        // the error did not navigate away.
        Assert.Equal(3, TestApp.Db().Teachers.Count());
        Assert.Same(form, main.CurrentView);
    }

    [AvaloniaFact]
    public void Edit_LoadsTheTeacherAndSavesChangedFieldsAndLinksOnce()
    {
        var main = TestApp.Start();
        // The first edit button opens the form for the first listed teacher, which Find(1) reads
        // back below.
        Click(main.CurrentView, "Редактировать");
        var form = main.CurrentView;
        Assert.Equal("Иванов", Field(form, "Фамилия").Text);
        Assert.Equal("Мужской", ((Gender)Picker<Gender>(form).SelectedItem!).Gender1);
        Assert.Equal(new DateTime(1980, 5, 12), form.GetLogicalDescendants().OfType<DatePicker>().Single().SelectedDate!.Value.Date);
        Assert.Equal(new[] { 1, 2 }, ((AddTeacherViewModel)form.DataContext!).CoursesTable.Select(tc => tc.IdCourse));

        Field(form, "Имя").Text = "Игорь";
        // Removes the course link with id 1, and a new one is picked, so the saved links become 2
        // and 3.
        Click(form, "x");
        Pick<Course>(form, c => c.Name == "Оказание первой помощи");
        Pick<Subject>(form, s => s.Name == "Информатика");
        Click(form, "Сохранить изменения");
        TestApp.Pump();

        Assert.Equal(new[] { "Сохранить изменения преподавателя?", "Учитель успешно изменен!" }, TestApp.Messages);
        using var db = TestApp.Db();
        Assert.Equal("Игорь", db.Teachers.Find(1)!.Name);
        Assert.Equal(new[] { 2, 3 }, db.TeacherCourses.Where(tc => tc.IdTeacher == 1).Select(tc => tc.IdCourse).OrderBy(i => i));
        // The subject ids end as 1, 2 and 3, each only once, so the links the teacher already had
        // are kept and none are inserted twice.
        Assert.Equal(new[] { 1, 2, 3 }, db.SubjectsTaughts.Where(st => st.IdTeacher == 1).Select(st => st.IdSubject).OrderBy(i => i));
        Assert.IsType<TeachersView>(main.CurrentView);
    }

    [AvaloniaFact]
    public void Back_ReturnsToTheList()
    {
        var main = TestApp.Start();
        var form = OpenEmptyForm(main);

        Click(form, "Назад");
        Assert.IsType<TeachersView>(main.CurrentView);
    }

    [AvaloniaFact]
    public void AddCourse_SavesTheCourse_AndASecondSaveShowsTheNotice()
    {
        var main = TestApp.Start();
        var form = OpenEmptyForm(main);
        Window? dialog = null;
        // Disposing the handler after the pump stops later windows from overwriting the captured
        // dialog.
        using (Window.WindowOpenedEvent.AddClassHandler<Window>((window, _) => dialog = window))
        {
            Click(form, "Добавить курс");
            TestApp.Pump();
        }

        var view = Assert.IsType<AddCourseView>(dialog!.Content);
        // The course dialog shares the form's view model, so the course it saves goes through the
        // same view model.
        Assert.Same(form.DataContext, view.DataContext);
        // The dialog's first TextBox takes the name and the last the duration, by their order in
        // the dialog.
        view.GetLogicalDescendants().OfType<TextBox>().First().Text = "Психология";
        view.GetLogicalDescendants().OfType<TextBox>().Last().Text = "24";
        Click(view, "Добавить курс");
        TestApp.Pump();
        Assert.Equal(24, TestApp.Db().Courses.Single(c => c.Name == "Психология").Duration);
        Assert.IsType<TeachersView>(main.CurrentView);

        // Pressing the same dialog again must neither add a second row nor open a message box.
        Click(view, "Добавить курс");
        TestApp.Pump();
        Assert.Single(TestApp.Db().Courses.Where(c => c.Name == "Психология"));
        // The notice comes from a notification manager on the main window, so it is looked for as
        // a NotificationCard there, not in Messages.
        var window = (Window)TopLevel.GetTopLevel(main.CurrentView)!;
        Assert.Contains(window.GetVisualDescendants().OfType<NotificationCard>(),
            card => ((Notification)card.Content!).Message == "Выбранный курс уже назначен преподавателю с таким же временем оказания услуг");
    }

    [Fact]
    public void DateConverter_ConvertsBothWays()
    {
        var converter = new DateConverter();
        var offset = Assert.IsType<DateTimeOffset>(converter.Convert(new DateTime(1989, 10, 12), typeof(DateTimeOffset?), null!, CultureInfo.InvariantCulture));
        Assert.Equal(new DateTime(1989, 10, 12), offset.DateTime);
        Assert.Null(converter.Convert(null!, typeof(DateTimeOffset?), null!, CultureInfo.InvariantCulture));
        // The value 15:30 at +03:00 comes back as 1989-10-12 at midnight, so the time and offset
        // are dropped, not converted to UTC.
        Assert.Equal(new DateTime(1989, 10, 12), converter.ConvertBack(new DateTimeOffset(1989, 10, 12, 15, 30, 0, TimeSpan.FromHours(3)), typeof(DateTime?), null!, CultureInfo.InvariantCulture));
    }
}
