using Microsoft.Maui.ApplicationModel;
using Serilog;
using System;
using System.Threading.Tasks;

namespace TelroRo.Interfaces.Helpers
{
    public static class BrowserHelper
    {
        public static async Task OpenUrlAsync(string url)
        {
            try
            {
                // External mode hands the page to the system browser instead of an in-app view.
                var options = new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.External,
                    TitleMode = BrowserTitleMode.Show
                };

                // A malformed or relative url throws here and lands in the catch below; no
                // exception leaves this method, so callers cannot tell whether the page opened.
                var uri = new Uri(url);
                await Browser.Default.OpenAsync(uri, options);
            }
            catch (Exception ex)
            {
                // Log the exception
                Log.Error(ex, "Failed to open URL: " + url);

                // Malformed-url, invalid-argument and invalid-operation failures get a specific log
                // line; anything else gets a generic one.
                if (ex is InvalidOperationException || ex is ArgumentException || ex is UriFormatException)
                {
                    // Handle the specific case of invalid URL format
                    Log.Information("The URL provided is invalid or the browser cannot be launched.");
                }
                else
                {
                    // Handle any other unknown exception
                    Log.Information("An unexpected error occurred while trying to open the URL.");
                }
            }
        }
    }
}
