using System.Collections.Generic;

namespace Teachers.Models;

/// <summary>
/// Lookup row that Teacher.Gender points to by Id.
/// </summary>
public class Gender
{
    public int Id { get; set; }

    public string? Gender1 { get; set; }

    public virtual ICollection<Teacher> Teachers { get; set; } = new List<Teacher>();
}
