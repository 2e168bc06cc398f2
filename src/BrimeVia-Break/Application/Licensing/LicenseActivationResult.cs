using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Licensing;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Licensing
{
    /// <summary>
    /// The licence server's answer: the licence, or why it was refused.
    /// </summary>
    public record LicenseActivationResult(License? License, string? Error);
}
