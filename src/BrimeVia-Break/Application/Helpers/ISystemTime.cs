/*
 * Lets classes read the current UTC time through a replaceable interface.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Application.Helpers
{
    public interface ISystemTime
    {
        DateTime UtcNow { get; }
    }
}
