using CommunityToolkit.Mvvm.ComponentModel;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Coaches
{
    /// <summary>
    /// What the break popups show: the advice message and the seconds of break still to go.
    /// </summary>
    public partial class BreakAdviceContextModel : ObservableObject
    {
        [ObservableProperty]
        private string _message = string.Empty;

        [ObservableProperty]
        private int _remainingTime;
    }
}
