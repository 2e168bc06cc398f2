namespace BrimeVia_Tools.BrimeVia_Break.Application.Coaches
{
    /// <summary>
    /// Sent with a break advice: how long the advised break lasts.
    /// </summary>
    public class BreakPopupEventArgs : EventArgs
    {
        public BreakPopupEventArgs(double breakDurationInSeconds)
        {
            BreakDurationInSeconds = breakDurationInSeconds;
        }

        public double BreakDurationInSeconds { get; }
    }
}
