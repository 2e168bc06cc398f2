/*
 * Storage contract for the exercise group of each macro break message, looked up, replaced or
 * deleted by message Id.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces
{
    public interface IFitCoachRepository
    {
        Task<FitCoachMessage?> GetFitCoachMessageForIdAsync(int id);
        Task SetFitCoachMessageForIdAsync(FitCoachMessage message);
        Task DeleteFitCoachMessage(FitCoachMessage message);
    }
}
