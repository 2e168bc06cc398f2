/*
 * Work posture values: Sitting, SittingStanding and Standing, in that order.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities
{
    public enum WorkPosition
    {
        Sitting,
        SittingStanding,
        Standing
    }
}
