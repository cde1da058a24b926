using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace Teachers;

public partial class TeachersView : UserControl
{
}
