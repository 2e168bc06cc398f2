// Stand-in for the licence server: it refuses every activation.
using BrimeVia_Tools.BrimeVia_Break.Application.Licensing;

namespace StandIns
{
    public class LicenseServerStandIn : ILicenseServerClient
    {
        public Task<LicenseActivationResult> ActivateAsync(string activationCode, string userName, string password) =>
            Task.FromResult(new LicenseActivationResult(null, $"The licence server refused activation code '{activationCode}'."));
    }
}
