/*
 * Mac Catalyst process entry point, starting UIKit with AppDelegate.
 */
using UIKit;

namespace TelroRo.Platforms.MacCatalyst
{
    public class Program
    {
        static void Main(string[] args)
        {
            UIApplication.Main(args, null, typeof(AppDelegate));
        }
    }
}
