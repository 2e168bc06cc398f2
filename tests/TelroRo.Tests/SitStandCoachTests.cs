/*
 * Drives the Sit-stand Coach page by pressing and releasing its buttons while watching the desk's
 * height and motion. It also checks the detection text built for a desk with and without a
 * connection.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using StandIns;
using TelroRo.ViewModels;

namespace TelroRo.Tests;

public class SitStandCoachTests
{
    /// <summary>
    /// Pressed and released are sent separately because the desk moves only while a movement button
    /// is held.
    /// </summary>
    private static void Press(Page page, string text) =>
        ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<Button>().First(b => b.Text == text).SendPressed();

    private static void Release(Page page, string text) =>
        ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<Button>().First(b => b.Text == text).SendReleased();

    [Fact]
    public async Task ButtonsMoveTheDeskAndReturnToAStoredHeight()
    {
        var app = new TestApp();
        await app.TapFlyoutItemAsync("Sit-stand Coach");
        var page = app.Shell.CurrentPage;
        var desk = (DeskStandIn)app.Get<IDeskService>();
        var start = desk.Height;

        // Up keeps moving until released. After release the height stays put for 200 ms and motion
        // has stopped.
        Press(page, "Up");
        await TestApp.WaitUntilAsync(() => desk.Height > start + 20);
        Release(page, "Up");
        var raised = desk.Height;
        await Task.Delay(200);
        Assert.Equal(raised, desk.Height);
        Assert.False(desk.IsMoving);

        // "Store height" of the Standing row, the first of the three.
        Press(page, "Store height");
        Press(page, "Down");
        await TestApp.WaitUntilAsync(() => desk.Height < raised - 20);
        Release(page, "Down");
        // Pressing Standing drives the desk back to the stored height and stops it there.
        Press(page, "Standing");
        await TestApp.WaitUntilAsync(() => desk.Height == raised && !desk.IsMoving);
    }

    [Fact]
    public void DetectionTextTellsWhetherADeskWasFound()
    {
        var withDesk = new SitStandCoachPageViewModel(new DeskStandIn());
        var withoutDesk = new SitStandCoachPageViewModel(new DeskStandIn(deskConnected: false));

        Assert.Equal((true, "Desk detected: Simulated desk"), (withDesk.IsDeskDetected, withDesk.DeskDetectedText));
        Assert.Equal((false, "No desk detected"), (withoutDesk.IsDeskDetected, withoutDesk.DeskDetectedText));
    }
}
