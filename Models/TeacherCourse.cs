/*
 * Join row assigning one course to one teacher, keyed by its own generated IdTc rather than by the
 * pair.
 */
namespace Teachers.Models;

public partial class TeacherCourse
{
    public int IdTeacher { get; set; }

    public int IdCourse { get; set; }

    public int IdTc { get; set; }

    public virtual Course IdCourseNavigation { get; set; } = null!;

    public virtual Teacher IdTeacherNavigation { get; set; } = null!;
}
