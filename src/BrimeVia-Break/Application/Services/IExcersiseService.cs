/*
 * Gives every exercise as one read-only list.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    public interface IExcersiseService
    {
        Task<IReadOnlyList<Excersise>> GetAllExsercisesAsync();
    }
}
