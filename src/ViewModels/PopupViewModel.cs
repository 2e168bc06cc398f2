/*
 * Holds an IHealthMonitor given by the constructor; the class exposes no properties or commands of
 * its own.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Services;

namespace TelroRo.ViewModels
{
    public class PopupViewModel : BaseViewModel
    {
        private readonly IHealthMonitor _healthMonitor;

        public PopupViewModel(IHealthMonitor healthMonitor)
        {
            _healthMonitor = healthMonitor;
        }
    }
}
