using System.Reflection;
using Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelroRo.Tests;

/// <summary>
/// Starts the app on the stand-in host with its data in a folder of the test's own.
/// </summary>
public sealed class TestApp
{
    public TestApp(string? dataFolder = null)
    {
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("telroro-tests").FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
        (MauiApp, Window) = StandInPlatform.Start();
        Shell = (Shell)Window.Page!;
    }

    public string DataFolder { get; }
    public MauiApp MauiApp { get; }
    public Window Window { get; }
    public Shell Shell { get; }

    public T Get<T>() where T : notnull => MauiApp.Services.GetRequiredService<T>();

    /// <summary>
    /// The same app started again on the same data.
    /// </summary>
    public TestApp Restart() => new(DataFolder);

    /// <summary>
    /// Taps the flyout item with this title, as the platform does: its frame from the flyout's item
    /// template, tapped through its tap gesture.
    /// </summary>
    public async Task TapFlyoutItemAsync(string title)
    {
        var item = Shell.Items.Single(i => i.Title == title);
        var view = (View)((CollectionView)Shell.FlyoutContent).ItemTemplate.CreateContent();
        view.BindingContext = item;
        var frame = ((Layout)view).Children.OfType<Frame>().Single();
        var tap = frame.GestureRecognizers.OfType<TapGestureRecognizer>().Single();
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!
                                    .Invoke(tap, [frame, null]);
        await WaitUntilAsync(() => Shell.CurrentItem == item);
    }

    public static async Task WaitUntilAsync(Func<bool> condition)
    {
        for (int i = 0; i < 200 && !condition(); i++)
        {
            await Task.Delay(25);
        }
        Assert.True(condition());
    }
}
