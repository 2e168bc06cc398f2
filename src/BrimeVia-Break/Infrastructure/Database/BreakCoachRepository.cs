/*
 * Reads, upserts and deletes numbered break advice texts in the SQLite store. Each call opens its
 * own short-lived context from the factory, so the repository can be a singleton without sharing a
 * tracked context between calls. Nothing is cached between calls.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Database
{
    public class BreakCoachRepository : IBreakCoachRepository
    {
        private readonly IDbContextFactory<BrimeViaDbContext> _contextFactory;

        public BreakCoachRepository(IDbContextFactory<BrimeViaDbContext> contextFactory)
        {
            _contextFactory = contextFactory;
        }

        public async Task<BreakCoachMessage?> GetBreakMessageForIdAsync(int id)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            return await context.BreakCoachMessages.FindAsync(id);
        }

        public async Task SetBreakMessageForIdAsync(BreakCoachMessage message)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            var stored = await context.BreakCoachMessages.FindAsync(message.Id);
            if (stored == null)
            {
                // Copying only Id and Message leaves the caller's object out of the context; the
                // Id is stored as given because key generation is off for this entity.
                context.BreakCoachMessages.Add(new BreakCoachMessage { Id = message.Id, Message = message.Message });
            }
            else
            {
                stored.Message = message.Message;
            }
            await context.SaveChangesAsync();
        }

        public async Task DeleteBreakMessageAsync(BreakCoachMessage message)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            // Deletes in the database directly without loading the row; a missing Id deletes zero
            // rows and does not throw.
            await context.BreakCoachMessages.Where(m => m.Id == message.Id).ExecuteDeleteAsync();
        }
    }
}
