/*
 * Mac Catalyst delegate that hands app construction to MauiProgram.
 */
using Foundation;

namespace TelroRo.Platforms.MacCatalyst
{
    [Register("AppDelegate")]
    public class AppDelegate : MauiUIApplicationDelegate
    {
        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
