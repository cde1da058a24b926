/*
 * Subject row with an optional name and the SubjectsTaught links that assign it to teachers.
 */
using System.Collections.Generic;

namespace Teachers.Models;

public partial class Subject
{
    public int Id { get; set; }

    public string? Name { get; set; }

    public virtual ICollection<SubjectsTaught> SubjectsTaughts { get; set; } = new List<SubjectsTaught>();
}
