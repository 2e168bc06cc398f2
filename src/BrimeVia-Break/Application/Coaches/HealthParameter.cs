namespace BrimeVia_Tools.BrimeVia_Break.Application.Coaches
{
    /// <summary>
    /// One named count of the coach, such as the skipped breaks.
    /// </summary>
    public class HealthParameter
    {
        public HealthParameter(string name, double currentCount)
        {
            Name = name;
            CurrentCount = currentCount;
        }

        public string Name { get; }
        public double CurrentCount { get; }
    }
}
