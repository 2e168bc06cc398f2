/*
 * Checks the Shell's flyout navigation: the item titles, the header in the custom title view, and
 * that tapping Settings switches both the header and the current page.
 */
using TelroRo.Components.ActionHeader;

namespace TelroRo.Tests;

public class ShellTests
{
    [Fact]
    public async Task FlyoutTapShowsThePageAndItsTitle()
    {
        var app = new TestApp();
        var titles = app.Shell.Items.Select(i => i.Title).ToList();
        Assert.Contains("Dashboard", titles);
        Assert.Contains("Settings", titles);
        var header = (ShellNavigationHeader)Shell.GetTitleView(app.Shell);
        Assert.Equal("Dashboard", header.HeaderName);

        await app.TapFlyoutItemAsync("Settings");

        // The header changes after navigation, so it is polled.
        await TestApp.WaitUntilAsync(() => header.HeaderName == "Settings");
        Assert.IsType<Views.SettingsPage>(app.Shell.CurrentPage);
    }
}
