/*
 * The two kinds of chart data: working time and health coach.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics
{
    public enum GraphDataType
    {
        WorkingTime,
        HealthCoach
    }
}
