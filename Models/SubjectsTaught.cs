/*
 * Join row linking one teacher to one subject; its key is the generated IdSt, not the
 * teacher-subject pair.
 */
namespace Teachers.Models;

public partial class SubjectsTaught
{
    public int IdTeacher { get; set; }

    public int IdSubject { get; set; }

    public int IdSt { get; set; }

    public virtual Subject IdSubjectNavigation { get; set; } = null!;

    public virtual Teacher IdTeacherNavigation { get; set; } = null!;
}
