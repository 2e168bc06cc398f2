/*
 * Reads and upserts the per-message settings for macro break advice, and supplies the fallback
 * text for message numbers without a stored message. Each call opens its own context.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Database
{
    public class MessageUsageRepository : IMessageUsageRepository
    {
        private readonly IDbContextFactory<BrimeViaDbContext> _contextFactory;

        public MessageUsageRepository(IDbContextFactory<BrimeViaDbContext> contextFactory)
        {
            _contextFactory = contextFactory;
        }

        public async Task<MessageUsage?> GetMessageByIdAsync(int id)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            return await context.MessageUsages.FindAsync(id);
        }

        public async Task StoreAsync(MessageUsage messageUsage)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            // The existence check tracks no row, so Update can attach the caller's instance and
            // mark all its columns modified.
            if (await context.MessageUsages.AnyAsync(m => m.Id == messageUsage.Id))
            {
                context.MessageUsages.Update(messageUsage);
            }
            else
            {
                context.MessageUsages.Add(messageUsage);
            }
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// Format string for string.Format; number 3 gives "Time for a break. Stand up, move around
        /// and relax. (message 3)".
        /// </summary>
        public string GetDefaultMessage() => "Time for a break. Stand up, move around and relax. (message {0})";
    }
}
