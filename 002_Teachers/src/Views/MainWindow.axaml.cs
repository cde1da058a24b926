using Avalonia.Controls;

namespace Teachers.Views;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        // Builds the XAML tree; the window content is whatever view MainWindowViewModel.Us holds.
        InitializeComponent();
    }
}
