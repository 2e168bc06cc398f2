/*
 * Loads and saves the exercise groups attached to numbered macro break messages, each call in its
 * own context. Saving replaces a message's links with the exercises whose Ids the passed message
 * holds, resolved against the stored catalogue, so only exercise Ids matter from the caller.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Database
{
    public class FitCoachRepository : IFitCoachRepository
    {
        private readonly IDbContextFactory<BrimeViaDbContext> _contextFactory;

        public FitCoachRepository(IDbContextFactory<BrimeViaDbContext> contextFactory)
        {
            _contextFactory = contextFactory;
        }

        public async Task<FitCoachMessage?> GetFitCoachMessageForIdAsync(int id)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            // Include loads the exercises with the message; FindAsync can't, so it isn't used
            // here.
            return await context.FitCoachMessages.Include(m => m.Excersises).FirstOrDefaultAsync(m => m.Id == id);
        }

        /// <summary>
        /// Stores the message with exactly the exercises it holds now.
        /// </summary>
        public async Task SetFitCoachMessageForIdAsync(FitCoachMessage message)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            var stored = await context.FitCoachMessages.Include(m => m.Excersises).FirstOrDefaultAsync(m => m.Id == message.Id);
            if (stored == null)
            {
                stored = new FitCoachMessage { Id = message.Id };
                context.FitCoachMessages.Add(stored);
            }
            // Only Ids are used; the exercises are loaded from this context so EF links existing
            // rows. Ids not in the catalogue are dropped silently.
            var ids = message.Excersises.Select(e => e.Id).ToList();
            // Clearing and then adding makes EF remove links no longer present and insert the new
            // ones.
            stored.Excersises.Clear();
            stored.Excersises.AddRange(await context.Excersises.Where(e => ids.Contains(e.Id)).ToListAsync());
            await context.SaveChangesAsync();
        }

        public async Task DeleteFitCoachMessage(FitCoachMessage message)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            // A missing message is ignored; removing one deletes its links, not the exercises.
            var stored = await context.FitCoachMessages.FindAsync(message.Id);
            if (stored != null)
            {
                context.FitCoachMessages.Remove(stored);
                await context.SaveChangesAsync();
            }
        }
    }
}
