/*
 * Picks a view for a view model by replacing every "ViewModel" in its full type name with "View"
 * and creating that type. For example, Teachers.ViewModels.MainWindowViewModel becomes
 * Teachers.Views.MainWindowView.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using System;
using Teachers.ViewModels;

namespace Teachers;

public class ViewLocator : IDataTemplate
{

    public Control? Build(object? data)
    {
        if (data is null)
            return null;

        var name = data.GetType().FullName!.Replace("ViewModel", "View", StringComparison.Ordinal);
        var type = Type.GetType(name);

        if (type != null)
        {
            return (Control)Activator.CreateInstance(type)!;
        }

        return new TextBlock { Text = "Not Found: " + name };
    }

    public bool Match(object? data)
    {
        return data is ViewModelBase;
    }
}
