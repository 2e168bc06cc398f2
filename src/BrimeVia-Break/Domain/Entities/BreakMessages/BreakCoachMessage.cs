/*
 * Break advice text, stored under a number that callers assign.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages
{
    public class BreakCoachMessage
    {
        public int Id { get; set; }
        public string Message { get; set; } = string.Empty;
    }
}
