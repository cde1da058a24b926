/*
 * Gender lookup row; Gender1 maps to the Gender column, and Teachers lists the teachers that refer
 * to it.
 */
using System.Collections.Generic;

namespace Teachers.Models;

public partial class Gender
{
    public int Id { get; set; }

    public string? Gender1 { get; set; }

    public virtual ICollection<Teacher> Teachers { get; set; } = new List<Teacher>();
}
