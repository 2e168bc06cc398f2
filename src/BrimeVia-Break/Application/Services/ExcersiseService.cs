/*
 * Returns the exercise catalogue ordered by Id, read without change tracking through a context
 * created per call.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Database;
using Microsoft.EntityFrameworkCore;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    /// <summary>
    /// Reads the exercise catalogue.
    /// </summary>
    public class ExcersiseService : IExcersiseService
    {
        private readonly IDbContextFactory<BrimeViaDbContext> _contextFactory;

        public ExcersiseService(IDbContextFactory<BrimeViaDbContext> contextFactory)
        {
            _contextFactory = contextFactory;
        }

        public async Task<IReadOnlyList<Excersise>> GetAllExsercisesAsync()
        {
            // Each call gets its own context from the factory, disposed when the method returns.
            await using var context = await _contextFactory.CreateDbContextAsync();
            // AsNoTracking returns detached entities, so changes made to them are not saved
            // through this context.
            return await context.Excersises.AsNoTracking().OrderBy(e => e.Id).ToListAsync();
        }
    }
}
