using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Teachers;

public partial class AddTeacherView : UserControl
{

}
