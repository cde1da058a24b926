using System.Collections.Generic;

namespace Teachers.Models;

/// <summary>
/// A teaching subject linked to teachers through SubjectsTaught.
/// </summary>
public class Subject
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public virtual ICollection<SubjectsTaught> SubjectsTaughts { get; set; } = new List<SubjectsTaught>();
}
