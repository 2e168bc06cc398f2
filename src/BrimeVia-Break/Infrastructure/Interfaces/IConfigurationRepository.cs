/*
 * Typed settings storage by ConfigType; read a key with the type it was stored as.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces
{
    public interface IConfigurationRepository
    {
        Task<T?> ReadAsync<T>(ConfigType configType);
        Task StoreAsync<T>(T value, ConfigType configType);
    }
}
