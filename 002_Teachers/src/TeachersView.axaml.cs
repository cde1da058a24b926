using Avalonia.Controls;
using Teachers.ViewModels;

namespace Teachers;

public partial class TeachersView : UserControl
{
    public TeachersView()
    {
        InitializeComponent();
        // Row buttons cast this DataContext to TeachersViewModel; keep that type.
        DataContext = new TeachersViewModel();
    }
}
