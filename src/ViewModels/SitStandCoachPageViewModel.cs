/*
 * Shows whether the desk service has found a desk and passes desk movement requests to that
 * service. The status is read once in the constructor and again each time the service raises
 * OnUpdateDeskType. The commands call the service directly.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;
using System.Windows.Input;

namespace TelroRo.ViewModels
{
    public partial class SitStandCoachPageViewModel : BaseViewModel
    {
        private readonly IDeskService _deskService;

        private bool _isDeskDetected;
        private string _deskDetectedText = string.Empty;

        public SitStandCoachPageViewModel(IDeskService deskService)
        {

            _deskService = deskService;
            // Removing the handler before adding it keeps this instance's handler attached at most
            // once.
            _deskService.OnUpdateDeskType -= OnUpdateDeskType;
            _deskService.OnUpdateDeskType += OnUpdateDeskType;
            // The first read, so the text is set before any desk event arrives.
            UpdateDesckConnectedStatus();
        }

        private void OnUpdateDeskType(object? sender, EventArgs e)
        {
            UpdateDesckConnectedStatus();
        }

        /// <summary>
        /// Shows whether the desk service has found a desk, and which.
        /// </summary>
        private void UpdateDesckConnectedStatus()
        {
            IsDeskDetected = _deskService.IsDeskDetected;
            // When a desk is detected, the text is "Desk detected: " followed by the service's
            // DeskName.
            DeskDetectedText = IsDeskDetected ? $"Desk detected: {_deskService.DeskName}" : "No desk detected";
        }

        public bool IsDeskDetected
        {
            get => _isDeskDetected;
            set => SetProperty(ref _isDeskDetected, value);
        }

        public string DeskDetectedText
        {
            get => _deskDetectedText;
            set => SetProperty(ref _deskDetectedText, value);
        }

        /// <summary>
        /// Each read of these properties creates a new Command around the same service call.
        /// </summary>
        public ICommand MoveDeskUp => new Command(() => _deskService.StartMoving(Direction.Up));
        public ICommand MoveDeskDown => new Command(() => _deskService.StartMoving(Direction.Down));
        public ICommand StopMovingDesk => new Command(() => _deskService.StopMoving());
        /// <summary>
        /// These are methods, not properties: each call returns a command bound to the given
        /// WorkPosition, either to move there or to store the current position as that position.
        /// </summary>
        public ICommand MoveToPosition(WorkPosition position) => new Command(() => _deskService.StartMoving(position));
        public ICommand StorePosition(WorkPosition position) => new Command(() => _deskService.StoreCurrentPositionAs(position));
    }
}
