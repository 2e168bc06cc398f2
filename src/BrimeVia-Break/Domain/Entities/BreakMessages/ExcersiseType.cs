/*
 * Category of an exercise; the seeded catalogue uses all three.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages
{
    public enum ExcersiseType
    {
        Stretching,
        Strength,
        Relaxation
    }
}
