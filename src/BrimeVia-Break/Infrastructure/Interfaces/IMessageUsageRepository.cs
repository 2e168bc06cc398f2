using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces
{
    public interface IMessageUsageRepository
    {
        Task<MessageUsage?> GetMessageByIdAsync(int id);
        Task StoreAsync(MessageUsage messageUsage);

        /// <summary>
        /// The text shown for a message number without a stored message; {0} is the number.
        /// </summary>
        string GetDefaultMessage();
    }
}
