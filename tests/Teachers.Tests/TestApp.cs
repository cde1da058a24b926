using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.LogicalTree;
using Microsoft.Data.Sqlite;
using Teachers.Models;
using Teachers.ViewModels;
using Teachers.Views;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(Teachers.Tests.TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Teachers.Tests;

/// <summary>
/// Starts the program's own App headless; each test gets a fresh database made from
/// db/teachers.sql and a main window made as App makes it.
/// </summary>
public class TestApp
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>()
        .UseHeadless(new AvaloniaHeadlessPlatformOptions());

    /// <summary>Texts of the message boxes shown, in order.</summary>
    public static readonly List<string> Messages = new();

    /// <summary>The button that the next message boxes are answered with.</summary>
    public static string Answer = "Yes";

    static TestApp()
    {
        Window.WindowOpenedEvent.AddClassHandler<Window>((window, _) =>
        {
            var text = window.GetLogicalDescendants().OfType<TextBlock>().FirstOrDefault();
            var buttons = window.GetLogicalDescendants().OfType<Button>().ToList();
            if (window is MainWindow || text == null || buttons.All(b => b.Content is not ("Ok" or "Yes" or "No")))
                return;
            Messages.Add(text.Text!);
            var button = buttons.FirstOrDefault(b => (string)b.Content! == Answer) ?? buttons.First();
            Dispatcher.UIThread.Post(() => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent)));
        });
    }

    /// <summary>
    /// Makes a new database file from the schema, points TEACHERS_DB and the shared context at it
    /// and opens the main window.
    /// </summary>
    public static MainWindowViewModel Start()
    {
        var file = Path.Combine(Path.GetTempPath(), $"teachers-{Guid.NewGuid():N}.db");
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "db", "teachers.sql")))
            root = Path.GetDirectoryName(root)!;
        Execute(file, File.ReadAllText(Path.Combine(root, "db", "teachers.sql")));
        Environment.SetEnvironmentVariable("TEACHERS_DB", file);
        MainWindowViewModel.myConnection = new _43pVelvovelContext();
        Messages.Clear();
        Answer = "Yes";
        var viewModel = new MainWindowViewModel();
        new MainWindow { DataContext = viewModel }.Show();
        return viewModel;
    }

    /// <summary>Runs the UI jobs and layout passes queued so far, the message boxes' answers among them.</summary>
    public static void Pump()
    {
        for (var i = 0; i < 5; i++)
        {
            Dispatcher.UIThread.RunJobs();
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
        }
    }

    /// <summary>Runs an SQL script, as one command, on the database file.</summary>
    public static void Execute(string file, string sql)
    {
        using var connection = new SqliteConnection($"Data Source={file}");
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        command.ExecuteNonQuery();
    }

    /// <summary>A fresh context for reading what was saved.</summary>
    public static _43pVelvovelContext Db() => new();
}
