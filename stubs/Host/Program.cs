// Stand-in for the desktop platform: starts the app, prints the flyout items, then feeds the
// keyboard/mouse hook from standard input (scheme in the README) until it closes, pumping the
// app's timers meanwhile.
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using Host;
using StandIns;

var (mauiApp, window) = StandInPlatform.Start();
var shell = (Shell)window.Page!;
Console.WriteLine("Flyout items: " + string.Join(", ", shell.Items.Select(i => i.Title)));

var hook = (KeyboardMouseHookStandIn)mauiApp.Services.GetRequiredService<IKeyboardMouseHook>();
var input = Task.Run(() =>
{
    string? line;
    while ((line = Console.ReadLine()) != null)
    {
        var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            continue;
        }
        var seconds = parts.Length > 1 && int.TryParse(parts[1], out var count) ? count : 1;
        Action? feed = parts[0] switch
        {
            "k" => hook.RaiseKeyboardEvent,
            "m" => hook.RaiseMouseEvent,
            "w" => () => { },
            _ => null
        };
        if (feed == null)
        {
            Console.WriteLine($"Unknown input: {line}");
            continue;
        }
        for (int i = 0; i < seconds; i++)
        {
            feed();
            Thread.Sleep(1000);
        }
    }
});

while (!input.IsCompleted)
{
    StandInPlatform.Dispatcher.RunDueTimers();
    Thread.Sleep(50);
}
