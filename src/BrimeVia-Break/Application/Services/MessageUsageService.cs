/*
 * Implements IMessageUsageService, which declares no members, so the class has none.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    public class MessageUsageService : IMessageUsageService
    {
    }
}
