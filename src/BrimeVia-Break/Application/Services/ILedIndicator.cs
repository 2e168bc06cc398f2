/*
 * Shows a health state; the coach sets it when advice is given, followed or skipped.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    public interface ILedIndicator
    {
        void SetHealthIndicator(HealthResult healthResult);
    }
}
