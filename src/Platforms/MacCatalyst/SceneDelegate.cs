/*
 * Exposes a MAUI scene delegate to the Objective-C runtime under the name SceneDelegate.
 */
using Foundation;

namespace TelroRo.Platforms.MacCatalyst
{
    [Register("SceneDelegate")]
    public class SceneDelegate : Microsoft.Maui.MauiUISceneDelegate
    {
    }
}
