/*
 * Sets up the teacher form control and gives it a view model, built either without arguments or
 * from a teacher id.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Teachers.ViewModels;

namespace Teachers;

public partial class AddTeacherView : UserControl
{
    public AddTeacherView()
    {
        InitializeComponent();
        this.DataContext = new AddTeacherViewModel();
    }

    public AddTeacherView(int idTeacher)
    {
        InitializeComponent();
        this.DataContext = new AddTeacherViewModel(idTeacher);
    }
}
