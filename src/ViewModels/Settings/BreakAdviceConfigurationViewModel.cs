using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace TelroRo.ViewModels.Settings
{
    /// <summary>
    /// Handles the breakadvice configuration
    /// </summary>
    public class BreakAdviceConfigurationViewModel : BaseViewModel
    {
        /// <summary>
        /// Gets the commands to add new advice
        /// </summary>
        public ICommand AddNewAdviceCommand { get; }

        /// <summary>
        /// Holds the advice rows shown for editing; replacing the whole collection goes through the
        /// property so the view rebinds.
        /// </summary>
        private ObservableCollection<MessageUsage> _adviceItems = new ObservableCollection<MessageUsage>();
        private readonly IMessageUsageService _messageUsageService;

        /// <summary>
        /// Constructor
        /// </summary>
        public BreakAdviceConfigurationViewModel(IMessageUsageService messageUsageService)
        {
            // initialize commands
            AddNewAdviceCommand = new Command(AddNewAdviceCommandExecute);

            // dependancy inject message usage services
            _messageUsageService = messageUsageService;
        }

        /// <summary>
        /// Executes the AddNewAdvice Command
        /// </summary>
        private void AddNewAdviceCommandExecute()
        {
            // Add advice
            AdviceItems.Add(new MessageUsage(AdviceItems.Count+1){ UseDesk=false, UseExcersise=true, UseMessage=false });
        }

        /// <summary>
        /// Gets or sets the AdviceItems
        /// </summary>
        public ObservableCollection<MessageUsage> AdviceItems
        {
            get => _adviceItems;
            // SetProperty raises a change notification only when a different collection is
            // assigned; edits inside the collection are reported by the collection itself.
            set => SetProperty(ref _adviceItems, value);
        }
    }
}
