using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teachers.Models;

public partial class Teacher
{
    public int Id { get; set; }

    public string? Surname { get; set; }

    public string? Name { get; set; }

    public string? Patronymic { get; set; }
    /// <value>
    /// Полное имя
    /// </value>
    public string FIO
    {
        // Missing parts leave extra spaces, e.g. "Ivanov Ivan ".
        get => $"{this.Surname} {this.Name} {this.Patronymic}";
    }
    /// <value>
    /// Возвращает кол-во часов пройденных часов у текущего препоавателя
    /// </value>
    public string CoursesHours
    {
        // Opens its own context and queries on every read, so each bound row costs one database
        // round trip.
        get
        {
            int hours = 0;
            using (var conn = new _43pVelvovelContext())
            {
                foreach (var tc in conn.TeacherCourses.Include(a => a.IdCourseNavigation).Where(a => a.IdTeacher == this.Id))
                {
                    try
                    {
                        // A null Duration throws on the cast and the catch skips it; durations 36,
                        // null, 72 give "108ч.".
                        hours += (int)tc.IdCourseNavigation.Duration;
                    }
                    catch { }
                }
            }
            return $"{hours}ч."; ;
        }
    }
    /// <value>
    /// Возвращает кол-во часов пройденных часов у текущего препоавателя
    /// </value>
    public int CoursesHoursInt
    {
        get
        {
            int hours = 0;
            using (var conn = new _43pVelvovelContext())
            {
                foreach (var tc in conn.TeacherCourses.Include(a => a.IdCourseNavigation).Where(a => a.IdTeacher == this.Id))
                {
                    try
                    {
                        hours += (int)tc.IdCourseNavigation.Duration;
                    }
                    catch { }
                }
            }
            // Same sum as CoursesHours as a number, for sorting by hours.
            return hours;
        }
    }

    public int? Gender { get; set; }
    /// <value>
    /// Возвращает полную информацию о поле
    /// </value>
    public virtual Gender GenderNavigation { get; set; }

    public DateTime? Birthday { get; set; }

    public int? Experience { get; set; }
    /// <value>
    /// Возвращает стаж работы
    /// </value>
    public string Exp
    {
        // Null experience gives " Лет".
        get => $"{this.Experience} Лет";
    }

    public string? Email { get; set; }

    public string? Phone { get; set; }

    public virtual ICollection<SubjectsTaught> SubjectsTaughts { get; set; } = new List<SubjectsTaught>();

    public virtual ICollection<TeacherCourse> TeacherCourses { get; set; } = new List<TeacherCourse>();
}
