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
    internal partial class AddTeacherViewModel : ViewModelBase
    {
        private Teacher _newTeacher;
        private string _buttonText;
        private List<TeacherCourse> _coursesTable;
        private List<SubjectsTaught> _subjectsTable;
        private List<Course> _coursesL;
        private List<Subject> _subjectL;
        private Course _newCourse;
        /// <value>
        /// Класс преподавателя
        /// </value>
        public Teacher NewTeacher
        {
            get => _newTeacher;
            set => this.RaiseAndSetIfChanged(ref _newTeacher, value);
        }
        /// <value>
        /// Строка кнопки добавить/обновить
        /// </value>
        public string ButtonText
        {
            get => _buttonText;
            set => this.RaiseAndSetIfChanged(ref _buttonText, value);
        }
        /// <summary>
        /// Создает объект AddTeacherViewModel для добавления преподавателя
        /// </summary>
        public AddTeacherViewModel()
        {
            Course course = new Course() { Id = 0, Name = "Выберите курс" };
            // Index 0 is a placeholder with Id 0 so the course picker shows a prompt before
            // anything is chosen.
            _coursesL = [course, .. MainWindowViewModel.myConnection.Courses.ToList()];
            Subject subject = new Subject() { Id = 0, Name = "Выберите предмет" };
            // Same placeholder pattern as courses: index 0 is the Id 0 prompt entry.
            _subjectL = [subject, .. MainWindowViewModel.myConnection.Subjects.ToList()];

            // A new teacher has Id 0, which AddTeacher uses to pick the insert branch.
            _newTeacher = new Teacher();
            _newCourse = new Course();
            _buttonText = "Добавить учителя";
        }
        /// <summary>
        /// Создает объект AddTeacherViewModel для обновления преподавателя
        /// </summary>
        /// <param name="idTeacher">Ид преподавателя, информацию о котором нужно подгружать</param>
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
            // Loaded rows keep their nonzero IdTc, which the save step uses to tell existing links
            // from new ones.
            CoursesTable = NewTeacher.TeacherCourses.ToList();
            SubjectsTable = NewTeacher.SubjectsTaughts.ToList();
            _buttonText = "Сохранить изменения";
        }
        /// <value>
        /// Список курсов связанный с преподавателем
        /// </value>
        public List<TeacherCourse> CoursesTable
        {
            get => _coursesTable;
            set => this.RaiseAndSetIfChanged(ref _coursesTable, value);
        }
        /// <value>
        /// Список дисциплин связанный с преподавателем
        /// </value>
        public List<SubjectsTaught> SubjectsTable
        {
            get => _subjectsTable;
            set => this.RaiseAndSetIfChanged(ref _subjectsTable, value);
        }
        /// <value>
        /// Список всех полов
        /// </value>
        public List<Gender> GendersL
        {
            get => MainWindowViewModel.myConnection.Genders.ToList();
        }

        /// <value>
        /// Список всех курсов
        /// </value>
        public List<Course> CoursesL
        {
            // Hides courses already linked to the teacher. Except compares by reference, so this
            // works because linked courses come from the same shared context as _coursesL.
            get => _coursesL.Except(_newTeacher.TeacherCourses.Select(x => x.IdCourseNavigation)).ToList();
        }
        /// <value>
        /// Список всех предметов
        /// </value>
        public List<Subject> SubjectsL
        {
            // Same filter as CoursesL, applied to subjects.
            get => _subjectL.Except(_newTeacher.SubjectsTaughts.Select(x => x.IdSubjectNavigation)).ToList();
        }
        /// <value>
        /// Пустой курс, к которому необходимо связать преподавателя
        /// </value>
        public Course NewCourse
        {
            get => _newCourse;
            set => this.RaiseAndSetIfChanged(ref _newCourse, value);
        }
        /// <value>
        /// Выбранный курс
        /// </value>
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
                // Every pick but the placeholder (Id 0) adds a link; null is skipped because
                // the list rebuild below can briefly clear the selection.
                if (value != null && value.Id != 0)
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
        /// <value>
        /// Выбранный предмет
        /// </value>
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
                // Mirrors SelectedCourse: adds a link for every pick but the placeholder.
                if (value != null && value.Id != 0)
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
        /// <summary>
        /// Удаляет курс, связанный с преподавателем
        /// </summary>
        /// <param name="courseForDelete">Курс для удаления</param>
        public void DeleteCourse(TeacherCourse courseForDelete)
        {
            // Changes only the tracked entity; the database row goes away on the next SaveChanges.
            NewTeacher.TeacherCourses.Remove(courseForDelete);
            CoursesTable = NewTeacher.TeacherCourses.ToList();
            this.RaisePropertyChanged("CoursesL");
        }
        /// <summary>
        /// Удаляет предмет, связанный с преподавателем
        /// </summary>
        /// <param name="subjectForDelete">Предмет для удаления</param>
        public void DeleteSubject(SubjectsTaught subjectForDelete)
        {
            NewTeacher.SubjectsTaughts.Remove(subjectForDelete);
            SubjectsTable = NewTeacher.SubjectsTaughts.ToList();
            this.RaisePropertyChanged("SubjectsL");
        }
        /// <summary>
        /// Отображает диалоговое окно, для выбора курса
        /// </summary>
        public async Task ShowAddCourse()
        {
            var window = new Window
            {
                Width = 400,
                Height = 225,
                Content = new AddCourseView(),
                // The dialog shares this view model so AddCourseView reads NewCourse from it.
                DataContext = this,
                Title = "Добавление курса"
            };
            window.Show();
        }
    }
}
