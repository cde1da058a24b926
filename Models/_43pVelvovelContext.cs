/*
 * EF Core context that maps the six entities onto tables and columns, with SubjectsTaught and
 * TeacherCourse as join tables keyed by their own generated IDs. OnConfiguring picks the provider
 * each time a context is configured: SQLite when TEACHERS_DB is set, SQL Server otherwise.
 * OnModelCreating names every table and column explicitly. It wires the four join foreign keys and
 * the teacher-gender key, and finally passes the builder to the partial hook.
 */
using Microsoft.EntityFrameworkCore;
using System;

namespace Teachers.Models;

public partial class _43pVelvovelContext : DbContext
{
    public virtual DbSet<Course> Courses { get; set; }

    public virtual DbSet<Gender> Genders { get; set; }

    public virtual DbSet<Subject> Subjects { get; set; }

    public virtual DbSet<SubjectsTaught> SubjectsTaughts { get; set; }

    public virtual DbSet<Teacher> Teachers { get; set; }

    public virtual DbSet<TeacherCourse> TeacherCourses { get; set; }

    /// <summary>
    /// Every context instance connects with this fixed string; TrustServerCertificate skips
    /// validation of the server certificate. When TEACHERS_DB is set, SQLite with that file is used
    /// instead.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // The { } pattern matches only when the variable exists, and binds its value to db.
        if (Environment.GetEnvironmentVariable("TEACHERS_DB") is { } db)
            optionsBuilder.UseSqlite($"Data Source={db}");
        else
            optionsBuilder.UseSqlServer("Server=sqlserver.example;Database=43_pVelvovel;User Id=43_pVelvovel;Password=YOUR_PASSWORD;Encrypt=True;TrustServerCertificate=True");
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Each entity is mapped to a singular table name, since EF's default would use the DbSet
        // property name, such as Courses.
        modelBuilder.Entity<Course>(entity =>
        {
            entity.ToTable("Course");

            entity.Property(e => e.Id).HasColumnName("ID");
            entity.Property(e => e.Duration).HasColumnName("Duration");
            entity.Property(e => e.Name).HasColumnName("Name");
        });

        modelBuilder.Entity<Gender>(entity =>
        {
            entity.ToTable("Gender");

            entity.Property(e => e.Id).HasColumnName("ID");
            // The property is named Gender1 because a member cannot share its class's name; the
            // column is still Gender.
            entity.Property(e => e.Gender1).HasColumnName("Gender");
        });

        modelBuilder.Entity<Subject>(entity =>
        {
            entity.ToTable("Subject");

            entity.Property(e => e.Id).HasColumnName("ID");
            entity.Property(e => e.Name).HasColumnName("Name");
        });

        modelBuilder.Entity<SubjectsTaught>(entity =>
        {
            // The database generates ID_ST on insert, so a new row has IdSt 0 until SaveChanges
            // assigns its key. AddTeacher relies on that zero to tell new links from stored ones.
            entity.HasKey(e => e.IdSt);

            entity.ToTable("SubjectsTaught");

            entity.Property(e => e.IdSt)
                .ValueGeneratedOnAdd()
                .HasColumnName("ID_ST");
            entity.Property(e => e.IdSubject).HasColumnName("ID_Subject");
            entity.Property(e => e.IdTeacher).HasColumnName("ID_Teacher");

            // ClientSetNull only nulls tracked dependents in memory; the database still enforces
            // the foreign key. A teacher's links are deleted with the teacher.
            entity.HasOne(d => d.IdSubjectNavigation).WithMany(p => p.SubjectsTaughts)
                .HasForeignKey(d => d.IdSubject)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_SubjectsTaught_Subject");

            entity.HasOne(d => d.IdTeacherNavigation).WithMany(p => p.SubjectsTaughts)
                .HasForeignKey(d => d.IdTeacher)
                .OnDelete(DeleteBehavior.Cascade)
                .HasConstraintName("FK_SubjectsTaught_Teacher");
        });

        modelBuilder.Entity<Teacher>(entity =>
        {
            entity.ToTable("Teacher");

            entity.Property(e => e.Id).HasColumnName("ID");
            // smalldatetime keeps only minute precision, so a Birthday read back has no seconds.
            entity.Property(e => e.Birthday)
                .HasColumnType("smalldatetime")
                .HasColumnName("Birthday");
            entity.Property(e => e.Email).HasColumnName("Email");
            entity.Property(e => e.Experience).HasColumnName("Experience");
            entity.Property(e => e.Gender).HasColumnName("Gender");
            entity.Property(e => e.Name).HasColumnName("Name");
            entity.Property(e => e.Patronymic).HasColumnName("Patronymic");
            entity.Property(e => e.Phone).HasColumnName("Phone");
            entity.Property(e => e.Surname).HasColumnName("Surname");

            // No OnDelete is given and Gender is a nullable int, so EF's default for an optional
            // relation, ClientSetNull, applies.
            entity.HasOne(d => d.GenderNavigation).WithMany(p => p.Teachers)
                .HasForeignKey(d => d.Gender)
                .HasConstraintName("FK_Teacher_Gender");
        });

        modelBuilder.Entity<TeacherCourse>(entity =>
        {
            // Same pattern as SubjectsTaught: ID_TC is generated on add, and AddTeacher treats a
            // row with a non-zero IdTc as already stored.
            entity.HasKey(e => e.IdTc);

            entity.ToTable("TeacherCourse");

            entity.Property(e => e.IdTc)
                .ValueGeneratedOnAdd()
                .HasColumnName("ID_TC");
            entity.Property(e => e.IdCourse).HasColumnName("ID_Course");
            entity.Property(e => e.IdTeacher).HasColumnName("ID_Teacher");

            entity.HasOne(d => d.IdCourseNavigation).WithMany(p => p.TeacherCourses)
                .HasForeignKey(d => d.IdCourse)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_TeacherCourse_Course");

            entity.HasOne(d => d.IdTeacherNavigation).WithMany(p => p.TeacherCourses)
                .HasForeignKey(d => d.IdTeacher)
                .OnDelete(DeleteBehavior.Cascade)
                .HasConstraintName("FK_TeacherCourse_Teacher");
        });

        // Called last, so a partial part can adjust any mapping configured above.
        OnModelCreatingPartial(modelBuilder);
    }

    partial void OnModelCreatingPartial(ModelBuilder modelBuilder);
}
