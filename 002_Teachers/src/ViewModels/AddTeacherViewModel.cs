using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teachers.Models;
using Teachers.Views;

namespace Teachers.ViewModels
{
    internal class AddTeacherViewModel : ViewModelBase
    {
        private Teacher _newTeacher;
        private string _buttonText;
        private List<TeacherCourse> _coursesTable;
        private List<SubjectsTaught> _subjectsTable;
        private List<Course> _coursesL;
        private List<Subject> _subjectL;
        private Course _newCourse;
        public Teacher NewTeacher
        {
            get => _newTeacher;
            set => this.RaiseAndSetIfChanged(ref _newTeacher, value);
        }
        public string ButtonText
        {
            get => _buttonText;
            set => this.RaiseAndSetIfChanged(ref _buttonText, value);
        }
        public AddTeacherViewModel()
        {
            Course course = new Course() { Id = 0, Name = "Выберите курс" };
            // Index 0 is a placeholder with Id 0 so the course picker shows a prompt before
            // anything is chosen.
            _coursesL = [course, .. MainWindowViewModel.myConnection.Courses.ToList()];
            Subject subject = new Subject() { Id = 0, Name = "Выберите предмет" };
            // Same placeholder pattern as courses: index 0 is the Id 0 prompt entry.
            _subjectL = [subject, .. MainWindowViewModel.myConnection.Subjects.ToList()];

            _newTeacher = new Teacher();
            _newCourse = new Course();
            _buttonText = "Добавить учителя";
        }
        public AddTeacherViewModel(int idTeacher) 
        {
            Course course = new Course() { Id = 0, Name = "Выберите курс" };
            _coursesL = [course, .. MainWindowViewModel.myConnection.Courses.ToList()];
            Subject subject = new Subject() { Id = 0, Name = "Выберите предмет" };
            _subjectL = [subject, .. MainWindowViewModel.myConnection.Subjects.ToList()];

            // The related collections are loaded here because CoursesL, SubjectsL and both tables
            // read them straight from this entity.
            _newTeacher = MainWindowViewModel.myConnection.Teachers.Include(x => x.GenderNavigation)
                .Include(x => x.TeacherCourses).ThenInclude(x => x.IdCourseNavigation)
                .Include(x => x.SubjectsTaughts).ThenInclude(x => x.IdSubjectNavigation)
                .FirstOrDefault(x => x.Id == idTeacher);
            _newCourse = new Course();
            // Throws if no teacher matched idTeacher, since FirstOrDefault then returned null.
            CoursesTable = NewTeacher.TeacherCourses.ToList();
            SubjectsTable = NewTeacher.SubjectsTaughts.ToList();
            _buttonText = "Сохранить изменения";
        }
        public List<TeacherCourse> CoursesTable
        {
            get => _coursesTable;
            set => this.RaiseAndSetIfChanged(ref _coursesTable, value);
        }
        public List<SubjectsTaught> SubjectsTable
        {
            get => _subjectsTable;
            set => this.RaiseAndSetIfChanged(ref _subjectsTable, value);
        }
        public List<Gender> GendersL
        {
            get => MainWindowViewModel.myConnection.Genders.ToList();
        }

        public List<Course> CoursesL
        {
            // Hides courses already linked to the teacher. Except compares by reference, so this
            // works because linked courses come from the same shared context as _coursesL.
            get => _coursesL.Except(_newTeacher.TeacherCourses.Select(x => x.IdCourseNavigation)).ToList();
        }
        public List<Subject> SubjectsL
        {
            // Same filter as CoursesL, applied to subjects.
            get => _subjectL.Except(_newTeacher.SubjectsTaughts.Select(x => x.IdSubjectNavigation)).ToList();
        }
        public Course NewCourse
        {
            get => _newCourse;
            set => this.RaiseAndSetIfChanged(ref _newCourse, value);
        }
        private Course selectedCourse;
        public Course SelectedCourse
        {
            get
            {
                // selectedCourse is never assigned, so this always returns the placeholder and the
                // picker snaps back after each pick.
                if (selectedCourse == null)
                {
                    return _coursesL[0];
                }
                else
                {
                    return selectedCourse;
                }
            }
            set
            {
                // Every non-null pick adds a link, placeholder included; null is skipped because
                // the list rebuild below can briefly clear the selection.
                if (value != null)
                {
                    NewTeacher.TeacherCourses.Add(new TeacherCourse()
                    {
                        IdTeacherNavigation = NewTeacher,
                        IdCourseNavigation = value
                    });
                    // A fresh list is assigned so RaiseAndSetIfChanged sees a new reference and
                    // the table refreshes.
                    CoursesTable = NewTeacher.TeacherCourses.ToList();
                    // CoursesL is computed, so it has to be announced by hand to drop the course
                    // just added.
                    this.RaisePropertyChanged("CoursesL");
                }    
            }
        }
        private Subject selectedSubject;
        public Subject SelectedSubject
        {
            get
            {
                if (selectedSubject == null)
                {
                    return _subjectL[0];
                }
                else
                {
                    return selectedSubject;
                }
            }
            set
            {
                // Mirrors SelectedCourse: adds a link for every non-null pick.
                if (value != null)
                {
                    NewTeacher.SubjectsTaughts.Add(new SubjectsTaught()
                    {
                        IdTeacherNavigation = NewTeacher,
                        IdSubjectNavigation = value
                    });
                    SubjectsTable = NewTeacher.SubjectsTaughts.ToList();
                    this.RaisePropertyChanged("SubjectsL");
                }
            }
        }
        public void DeleteCourse(TeacherCourse courseForDelete)
        {
            // Changes only the tracked entity; the database row goes away on the next SaveChanges.
            NewTeacher.TeacherCourses.Remove(courseForDelete);
            CoursesTable = NewTeacher.TeacherCourses.ToList();
            this.RaisePropertyChanged("CoursesL");
        }
        public void DeleteSubject(SubjectsTaught subjectForDelete)
        {
            NewTeacher.SubjectsTaughts.Remove(subjectForDelete);
            SubjectsTable = NewTeacher.SubjectsTaughts.ToList();
            this.RaisePropertyChanged("SubjectsL");
        }
        public void AddTeacher()
        {
            try 
            {
                // Id 0 means the entity was never saved. Edits need only SaveChanges because the
                // loaded teacher is already tracked by the shared context.
                if(NewTeacher.Id == 0)
                {
                    MainWindowViewModel.myConnection.Teachers.Add(NewTeacher);
                    MainWindowViewModel.myConnection.SaveChanges();
                    MsBox.Avalonia.MessageBoxManager
                        .GetMessageBoxStandard("Успех", "Учитель успешно добавлен!")
                        .ShowAsync();
                }
                else
                {
                    MainWindowViewModel.myConnection.SaveChanges();
                    MsBox.Avalonia.MessageBoxManager
                       .GetMessageBoxStandard("Успех", "Учитель успешно изменен!")
                       .ShowAsync();
                }

                // Runs only after a successful save; on failure the form stays open with its
                // edits.
                MainWindowViewModel.Instance.Us = new TeachersView();
            }
            catch(Exception ex) 
            {
                // On failure the entity and its links stay in the shared context, so a later
                // SaveChanges will try them again.
                MsBox.Avalonia.MessageBoxManager
                        .GetMessageBoxStandard("Внимание", ex.Message + "\n" + ex.StackTrace)
                        .ShowAsync();
            }            
        }
        public void ToTeachersView()
        {
            MainWindowViewModel.Instance.Us = new TeachersView();
        }
        public async Task ShowAddCourse()
        {
            var window = new Window
            {
                Width = 400,
                Height = 225,
                Content = new AddCourseView(),
                Title = "Добавление курса"
            };
            window.Show();
        }
    }
}
