using System.Collections.Generic;

namespace Teachers.Models;

/// <summary>
/// A course a teacher can attend; Duration is summed as hours.
/// </summary>
public class Course
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public int? Duration { get; set; }

    public virtual ICollection<TeacherCourse> TeacherCourses { get; set; } = new List<TeacherCourse>();
}
