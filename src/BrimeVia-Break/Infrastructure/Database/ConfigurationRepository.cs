/*
 * Stores one JSON-serialised value per ConfigType and reads it back as a requested type. Each call
 * uses its own context. Only the JSON is kept, so a key must be read with the type it was stored
 * as.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Database
{
    public class ConfigurationRepository : IConfigurationRepository
    {
        private readonly IDbContextFactory<BrimeViaDbContext> _contextFactory;

        public ConfigurationRepository(IDbContextFactory<BrimeViaDbContext> contextFactory)
        {
            _contextFactory = contextFactory;
        }

        public async Task<T?> ReadAsync<T>(ConfigType configType)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            var entry = await context.Configuration.FindAsync(configType);
            // A missing key returns default(T): null for reference types, zero or false for value
            // types, so a missing key can't be told apart from a stored default.
            return entry == null ? default : JsonSerializer.Deserialize<T>(entry.Json);
        }

        public async Task StoreAsync<T>(T value, ConfigType configType)
        {
            await using var context = await _contextFactory.CreateDbContextAsync();
            var entry = await context.Configuration.FindAsync(configType);
            if (entry == null)
            {
                entry = new ConfigurationEntry { Key = configType };
                context.Configuration.Add(entry);
            }
            // Overwrites the whole JSON, for a new or an existing entry alike.
            entry.Json = JsonSerializer.Serialize(value);
            await context.SaveChangesAsync();
        }
    }
}
