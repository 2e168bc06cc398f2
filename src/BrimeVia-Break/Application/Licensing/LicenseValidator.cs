/*
 * Loads the last stored activation code at construction. ProcessActivationCode stores a new code,
 * asks the licence server, and keeps the licence only when no error came back, otherwise recording
 * one error. IsValid compares the expiry with the UTC clock on each read, so a licence becomes
 * invalid once it expires without any further call. License stays null until the first successful
 * activation in this run.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Helpers;
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Licensing;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Licensing
{
    /// <summary>
    /// Valid only while the licence server has granted a licence that has not expired.
    /// </summary>
    public class LicenseValidator : ILicenseValidator
    {
        private readonly IConfigurationRepository _configurationRepository;
        private readonly ILicenseServerClient _licenseServerClient;
        private readonly ISystemTime _systemTime;
        private readonly List<string> _errors = new();

        public LicenseValidator(IConfigurationRepository configurationRepository, ILicenseServerClient licenseServerClient, ISystemTime systemTime)
        {
            _configurationRepository = configurationRepository;
            _licenseServerClient = licenseServerClient;
            _systemTime = systemTime;
            // Blocks on the read; with no stored code, ActivationCode is empty.
            ActivationCode = configurationRepository.ReadAsync<string>(ConfigType.ActivationCode).GetAwaiter().GetResult() ?? string.Empty;
        }

        public string ActivationCode { get; private set; }

        public License? License { get; private set; }

        public bool IsValid => License != null && License.Expiration > _systemTime.UtcNow;

        public IReadOnlyList<string> Errors => _errors;

        public async Task ProcessActivationCode(string activationCode, string userName, string password)
        {
            ActivationCode = activationCode;
            // The code is stored before the server call, so it persists even when activation
            // fails.
            await _configurationRepository.StoreAsync(activationCode, ConfigType.ActivationCode);

            _errors.Clear();
            var result = await _licenseServerClient.ActivateAsync(activationCode, userName, password);
            // Any error discards a licence sent with it.
            License = result.Error == null ? result.License : null;
            if (License == null)
            {
                // Errors is cleared at each call, so it holds at most this one entry afterwards.
                _errors.Add(result.Error ?? "The licence server gave no licence.");
            }
        }
    }
}
