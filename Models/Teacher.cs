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
    /// <summary>
    /// Order is name, patronymic, surname; missing parts leave extra spaces.
    /// </summary>
    public string FIO => $"{Name} {Patronymic} {Surname}";
    /// <value>
    /// Возвращает кол-во часов пройденных часов у текущего препоавателя
    /// </value>
    public string CoursesHours
    {
        get
        {
            int c = 0;
            foreach (var item in TeacherCourses)
            {
                c += item.IdCourseNavigation.Duration ?? 0;
            }
            return $"Курсы в общем объеме {c.ToString()} часов:";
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
    /// <summary>
    /// Experience is stored in months; e.g. 26 gives "2 года 2 месяца".
    /// </summary>
    public string Exp
    {
        get
        {
            string e = "", m = "";
            // A null Experience has no last digit to read, so it shows as an empty string.
            if (Experience == null) return "";
            var lastYearsDigit = (Experience / 12).ToString()[(Experience / 12).ToString().Length - 1];
            var years = Experience / 12;
            var a = Experience - (years * 12);
            // Years 11 to 19 always take "лет", whatever their last digit.
            if (years >= 11 && years <= 19)
                e = " лет ";
            else if (lastYearsDigit == '1')
                e = " год ";
            else if (lastYearsDigit == '2' || lastYearsDigit == '3' || lastYearsDigit == '4')
                e = " года ";
            else if (lastYearsDigit == '0' || (lastYearsDigit >= '5' && lastYearsDigit <= '9'))
                e = " лет ";

            if (a == 0 || (a <= 11 && a >= 5))
                m = " месяцев ";
            else if (a == 1)
                m = " месяц ";
            else if (a >= 2 && a <= 4)
                m = " месяца ";
            return years.ToString() + e + a.ToString() + m;
        }
    }

    public string? Email { get; set; }

    public string? Phone { get; set; }

    public virtual ICollection<SubjectsTaught> SubjectsTaughts { get; set; } = new List<SubjectsTaught>();

    public virtual ICollection<TeacherCourse> TeacherCourses { get; set; } = new List<TeacherCourse>();
}
