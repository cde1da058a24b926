/*
 * Avalonia user control that loads its XAML layout and binds it to a new view model.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Teachers.ViewModels;

namespace Teachers;

public partial class TeachersView : UserControl
{
    public TeachersView()
    {
        InitializeComponent();
        // Each view instance creates its own view model, which its bindings resolve against.
        DataContext = new TeachersViewModel();
    }
}
