/*
 * Validates the teacher being edited and asks for confirmation. It then either inserts the
 * teacher, or updates the stored row and its course and subject links, through the shared context
 * in MainWindowViewModel. All validation failures are joined into one message and thrown. The same
 * catch therefore shows them, and any error from the confirmation or the save, in one error box.
 * Links are synchronised in two passes per table: rows missing from the edited table are removed
 * and saved, then rows with a zero key are added.
 */
using Avalonia.Controls;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using Teachers.Models;

namespace Teachers.ViewModels;

partial class AddTeacherViewModel : ViewModelBase
{
    /// <summary>
    /// Добавляет/обновляет информацию о преподавателе, выбранному курсу и список дисциплин
    /// </summary>
    public async void AddTeacher()
    {
        try
        {
            // Each failed check appends a line, so several problems show at once; for example, an
            // empty surname and no gender give two lines.
            string validationMessage = "";
            if (string.IsNullOrWhiteSpace(NewTeacher.Surname))
            { validationMessage += "Введите фамилию\n"; }
            if (string.IsNullOrWhiteSpace(NewTeacher.Name))
            { validationMessage += "Введите Имя\n"; }
            // The phone must be non-blank and made only of characters that char.IsDigit accepts,
            // which covers any Unicode decimal digit, not just 0-9.
            if (string.IsNullOrWhiteSpace(NewTeacher.Phone) || !NewTeacher.Phone.All(char.IsDigit))
            { validationMessage += "В номере телефона должны быть только цифры\n"; }
            if (NewTeacher.Birthday == null)
            { validationMessage += "Поставьте дату рождения\n"; }
            if (NewTeacher.Gender == null)
            { validationMessage += "Выберите пол\n"; }
            // For an int? value only the null test can fail, because a non-null int's text always
            // parses back.
            if ((NewTeacher.Experience == null) || (!int.TryParse(NewTeacher.Experience.ToString(), out int Exp)))
            { validationMessage += "Введите опыт работы, от 0 до 100\n"; }

            if (!string.IsNullOrWhiteSpace(validationMessage))
            {
                throw new Exception(validationMessage);
            }
            var box = MessageBoxManager.GetMessageBoxStandard("Отмена", ButtonText + " преподавателя?",
                    ButtonEnum.YesNo, Icon.Question);

            // The save runs after the Yes/No answer on the UI synchronization context; an exception
            // inside the continuation reaches the catch below through the await.
            await box.ShowWindowDialogAsync(MainWindowViewModel.Instance.CurrentView.Parent as Window).ContinueWith(b =>
            {
                // Any answer other than Yes saves nothing and stays on this view.
                if (b.Result == ButtonResult.Yes)
                {
                    // An Id of 0 marks a teacher that is not saved yet; SaveChanges fills in the
                    // generated Id after Add.
                    if (NewTeacher.Id == 0)
                    {
                        //добавляем преподавателя
                        MainWindowViewModel.myConnection.Add(NewTeacher);
                        MainWindowViewModel.myConnection.SaveChanges();
                        // The success box is not awaited, so navigation back happens straight
                        // away.
                        MsBox.Avalonia.MessageBoxManager
                            .GetMessageBoxStandard("Успех", "Учитель успешно добавлен!")
                            .ShowAsync();
                    }
                    else
                    {

                        // Find checks the shared context's tracked entities before querying the
                        // database. The edited values are copied onto the instance it returns, and
                        // that instance is what SaveChanges writes.
                        Teacher teacher = MainWindowViewModel.myConnection.Teachers.Find(NewTeacher.Id);

                        //обновляем инфу
                        teacher.Surname = NewTeacher.Surname;
                        teacher.Name = NewTeacher.Name;
                        teacher.Patronymic = NewTeacher.Patronymic;
                        teacher.Phone = NewTeacher.Phone;
                        teacher.Birthday = NewTeacher.Birthday;
                        teacher.Experience = NewTeacher.Experience;
                        teacher.Gender = NewTeacher.Gender;

                        //получаем все связанные курсы из БД
                        List<TeacherCourse> teacherCourses = MainWindowViewModel.myConnection.TeacherCourses.Where(a => a.IdTeacher == NewTeacher.Id).ToList();
                        //удаляем курсы, которые пользователь не указал
                        foreach (var tc in teacherCourses)
                        {
                            // A stored link survives only if CoursesTable still holds a row with
                            // the same IdTc. For example, stored keys 5 and 7 with a table holding
                            // 5 and a new 0 row delete link 7, and later add one link.
                            if (!CoursesTable.Any(a => a.IdTc == tc.IdTc))
                            {
                                MainWindowViewModel.myConnection.Remove(tc);
                            }
                        }
                        //сохраняем
                        MainWindowViewModel.myConnection.SaveChanges();
                        //добавляем курсы, которые ввёл пользователь
                        foreach (TeacherCourse course in CoursesTable)
                        {
                            // Rows with a non-zero IdTc already exist in the database, so only
                            // zero-key rows become new links.
                            if (course.IdTc != 0)
                            {
                                continue;
                            }
                            // A new TeacherCourse is built from the row's IdCourse instead of
                            // adding the row itself, which sets IdTeacher to this teacher.
                            MainWindowViewModel.myConnection.Add(new TeacherCourse()
                            {
                                IdTeacher = NewTeacher.Id,
                                IdCourse = course.IdCourse,
                            });
                        }



                        //получаем все связанные предметы из БД
                        List<SubjectsTaught> subjectsTaughts = MainWindowViewModel.myConnection.SubjectsTaughts.Where(a => a.IdTeacher == NewTeacher.Id).ToList();
                        //удаляем предметы, которые пользователь не указал
                        foreach (var st in subjectsTaughts)
                        {
                            // Unlike courses, subjects are matched by IdSubject, so a subject
                            // still listed keeps its stored link even if its table row is a new
                            // object.
                            if (!SubjectsTable.Any(a => a.IdSubject == st.IdSubject))
                            {
                                MainWindowViewModel.myConnection.Remove(st);
                            }
                        }
                        //сохраняем
                        MainWindowViewModel.myConnection.SaveChanges();
                        //добавляем предметы, которые ввёл пользователь
                        foreach (SubjectsTaught subject in SubjectsTable)
                        {
                            // Only rows whose IdSt is 0 are inserted, and the check is on the key
                            // alone, so a zero-key row for an already linked subject adds a second
                            // link.
                            if (subject.IdSt != 0)
                            {
                                continue;
                            }
                            MainWindowViewModel.myConnection.Add(new SubjectsTaught()
                            {
                                IdTeacher = NewTeacher.Id,
                                IdSubject = subject.IdSubject,
                            });
                        }
                        // Writes the new course links and the new subject links together, because
                        // the course additions were queued before the subject pass.
                        MainWindowViewModel.myConnection.SaveChanges();
                        MsBox.Avalonia.MessageBoxManager
                           .GetMessageBoxStandard("Успех", "Учитель успешно изменен!")
                           .ShowAsync();
                    }
                    // Reached after either branch, so a confirmed add or update always leaves the
                    // form.
                    ToTeachersView();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        catch (Exception ex)
        {
            // ex.Message is the joined validation text when validation failed, and otherwise the
            // message of whatever else threw.
            var errorBox = MessageBoxManager.GetMessageBoxStandard("Ошибка", ex.Message,
            ButtonEnum.Ok, Icon.Error);

            // The dialog is not awaited; the empty continuation only discards its result.
            errorBox.ShowWindowDialogAsync(MainWindowViewModel.Instance.CurrentView.Parent as Window).ContinueWith(b => { });

        }
    }
    /// <summary>
    /// Назад в просмотр преподавателей
    /// </summary>
    public void ToTeachersView()
    {
        MenuManager menuManager = MenuManager.GetMenuManager();
        menuManager.ToTeachersView();
    }
}
