/*
 * Course row with an optional name and duration, plus the TeacherCourse links that point at it.
 */
using System.Collections.Generic;

namespace Teachers.Models;

public partial class Course
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public int? Duration { get; set; }

    public virtual ICollection<TeacherCourse> TeacherCourses { get; set; } = new List<TeacherCourse>();
}
