using Avalonia.Controls;
using Avalonia.Controls.Notifications;
using System.Threading.Tasks;
using Teachers.ViewModels;

namespace Teachers;

/// <summary>
/// Не мешающее уведомление в углу главного окна.
/// </summary>
public class Indication
{
    public Task ShowMessage(string message)
    {
        var manager = new WindowNotificationManager(TopLevel.GetTopLevel(MainWindowViewModel.Instance.CurrentView));
        // A new manager holds its notifications only once its template is applied.
        manager.ApplyTemplate();
        manager.Show(new Notification("Ошибка", message, NotificationType.Error));
        return Task.CompletedTask;
    }
}
