// Stand-in for the MsBox.Avalonia package, which the registry does not serve; written from the
// program's calls: a plain window with the text and the buttons asked for, answering with the
// button pressed (None when the window is closed).
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Layout;
using MsBox.Avalonia.Enums;

namespace MsBox.Avalonia.Enums
{
    public enum ButtonEnum { Ok, YesNo }

    public enum Icon { None, Error, Question }

    public enum ButtonResult { Ok, Yes, No, None }
}

namespace MsBox.Avalonia
{
    public interface IMsBox<T>
    {
        Task<T> ShowWindowDialogAsync(Window? owner);

        Task<T> ShowAsync();
    }

    public static class MessageBoxManager
    {
        /// <summary>
        /// The icon argument is ignored here, so no icon is drawn, unlike MsBox.Avalonia, which
        /// shows the chosen icon beside the text.
        /// </summary>
        public static IMsBox<ButtonResult> GetMessageBoxStandard(string title, string text,
            ButtonEnum buttons = ButtonEnum.Ok, Icon icon = Icon.None)
            => new MessageBox(title, text, buttons == ButtonEnum.YesNo
                ? new[] { ButtonResult.Yes, ButtonResult.No }
                : new[] { ButtonResult.Ok });
    }

    internal class MessageBox : IMsBox<ButtonResult>
    {
        private readonly Window window;
        private ButtonResult result = ButtonResult.None;

        public MessageBox(string title, string text, ButtonResult[] answers)
        {
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right };
            window = new Window
            {
                Title = title,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Content = new StackPanel
                {
                    Margin = new(16),
                    Spacing = 12,
                    Children = { new TextBlock { Text = text, MaxWidth = 500, TextWrapping = global::Avalonia.Media.TextWrapping.Wrap }, buttons },
                },
            };
            foreach (var answer in answers)
            {
                var button = new Button { Content = answer.ToString() };
                button.Click += (_, _) =>
                {
                    result = answer;
                    window.Close();
                };
                buttons.Children.Add(button);
            }
        }

        public async Task<ButtonResult> ShowWindowDialogAsync(Window? owner)
        {
            if (owner == null)
                return await ShowAsync();
            await window.ShowDialog(owner);
            return result;
        }

        public Task<ButtonResult> ShowAsync()
        {
            var closed = new TaskCompletionSource<ButtonResult>();
            window.Closed += (_, _) => closed.SetResult(result);
            window.Show();
            return closed.Task;
        }
    }
}
