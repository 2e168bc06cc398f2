/*
 * Reads ranges of hourly usage rows and upserts batches of them, keyed by the hour's start. A
 * batch is saved with one SaveChanges call at the end.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Database
{
    public class UsageStatisticsRepository : IUsageStatisticsRepository
    {
        private readonly IDbContextFactory<BrimeViaDbContext> _contextFactory;

        public UsageStatisticsRepository(IDbContextFactory<BrimeViaDbContext> contextFactory)
        {
            _contextFactory = contextFactory;
        }

        public async Task<IReadOnlyList<HourlyUsage>> GetAsync(DateTime start, DateTime end)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            // AsNoTracking because results are used after the context is disposed; rows come back
            // oldest first.
            return await context.HourlyUsages.AsNoTracking().Where(h => h.Hour >= start && h.Hour < end).OrderBy(h => h.Hour).ToListAsync();
        }

        public async Task StoreAsync(IEnumerable<HourlyUsage> hours)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            foreach (var hour in hours)
            {
                // FindAsync checks tracked entities first, so an hour repeated in one batch finds
                // the row added earlier instead of adding a second.
                var stored = await context.HourlyUsages.FindAsync(hour.Hour);
                if (stored == null)
                {
                    stored = new HourlyUsage { Hour = hour.Hour };
                    context.HourlyUsages.Add(stored);
                }
                // Copies every scalar from the incoming object, overwriting all counters rather
                // than adding to them.
                context.Entry(stored).CurrentValues.SetValues(hour);
            }
            await context.SaveChangesAsync();
        }
    }
}
