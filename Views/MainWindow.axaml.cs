/*
 * Main application window; its constructor only loads the layout defined in XAML.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Teachers.Views;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }
}
