/*
 * Holds the current activation code, the licence it gave and the errors. ProcessActivationCode
 * replaces these with the outcome of a new activation.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Licensing;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Licensing
{
    public interface ILicenseValidator
    {
        string ActivationCode { get; }
        bool IsValid { get; }
        License? License { get; }
        IReadOnlyList<string> Errors { get; }

        Task ProcessActivationCode(string activationCode, string userName, string password);
    }
}
