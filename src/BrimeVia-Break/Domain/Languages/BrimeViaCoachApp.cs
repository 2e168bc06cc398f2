namespace BrimeVia_Tools.BrimeVia_Break.Domain.Languages
{
    /// <summary>
    /// Marker type for the app's texts in BrimeViaCoachApp.resx.
    /// </summary>
    public class BrimeViaCoachApp
    {
    }
}
