/*
 * Sends an activation code with credentials to the licence server.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Application.Licensing
{
    public interface ILicenseServerClient
    {
        Task<LicenseActivationResult> ActivateAsync(string activationCode, string userName, string password);
    }
}
