/*
 * Storage contract for break advice texts by message number; setting inserts or replaces, deleting
 * uses only the message's Id.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces
{
    public interface IBreakCoachRepository
    {
        Task<BreakCoachMessage?> GetBreakMessageForIdAsync(int id);
        Task SetBreakMessageForIdAsync(BreakCoachMessage message);
        Task DeleteBreakMessageAsync(BreakCoachMessage message);
    }
}
