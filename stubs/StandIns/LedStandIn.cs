// Stand-in for the LED indicator: keeps and logs the colour it was given.
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;
using Serilog;

namespace StandIns
{
    public class LedStandIn : ILedIndicator
    {
        public HealthResult? Colour { get; private set; }

        public void SetHealthIndicator(HealthResult healthResult)
        {
            Colour = healthResult;
            Log.Information($"LED set to {healthResult}");
        }
    }
}
