using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Serilog;
using System.Windows.Input;

namespace TelroRo.ViewModels
{
    public class HealthyHabitsCoachPageViewModel : BaseViewModel
    {
        private readonly IBreakCoachRepository _breakCoachRepository;
        private readonly IMessageUsageRepository _messageUsageRepository;

        private const int FIRST_BREAKCOACH_MESSAGE_ID = 1;
        private const int MAXIMUM_BREAKCOACH_MESSAGE_ID = 50;

        /// <summary>
        /// Message ids run from 1 to 50 inclusive; the page opens on id 1 until the user steps away
        /// from it.
        /// </summary>
        private int _breakCoachMessageId = FIRST_BREAKCOACH_MESSAGE_ID;
        private BreakCoachMessage _breakCoachMessage = new BreakCoachMessage();

        public int BreakCoachMessageId
        {
            get => _breakCoachMessageId;
            set => SetProperty(ref _breakCoachMessageId, value);
        }

        public BreakCoachMessage BreakCoachMessage
        {
            get => _breakCoachMessage;
            set => SetProperty(ref _breakCoachMessage, value);
        }

        public HealthyHabitsCoachPageViewModel(IBreakCoachRepository breakCoachRepository, IMessageUsageRepository messageUsageRepository)
        {
            _breakCoachRepository = breakCoachRepository;
            _messageUsageRepository = messageUsageRepository;
            Log.Information($"Init break coach page");
            PreviousMessageAdviceNumberCommand = new Command(PreviousMessageAdviceNumberCommandExecute);
            NextMessageAdviceNumberCommand = new Command(NextMessageAdviceNumberCommandExecute);
            UpdateBreakMessageAsync();
        }

        /// <summary>
        /// Fills the shown message from the default text with the current id formatted into it, so
        /// an id without a stored message still shows something.
        /// </summary>
        private void SetDefaultBreakCoachMessage()
        {
            BreakCoachMessage = new BreakCoachMessage()
            {
                Id = _breakCoachMessageId,
                Message = string.Format(_messageUsageRepository.GetDefaultMessage(), _breakCoachMessageId),
            };
        }

        /// <summary>
        /// Replaces the shown message with the stored one for the current id, or the default when
        /// none is stored. A load overtaken by a newer id shows nothing, so the message matches the id.
        /// </summary>
        private async void UpdateBreakMessageAsync()
        {
            var breakCoachMessageId = _breakCoachMessageId;
            var breakMessage = await _breakCoachRepository.GetBreakMessageForIdAsync(breakCoachMessageId);
            if (breakCoachMessageId != _breakCoachMessageId)
            {
                return;
            }
            if (breakMessage == null)
            {
                Log.Warning($"BreakCoachMessage with ID {_breakCoachMessageId} not found, creating a new one.");
                SetDefaultBreakCoachMessage();
            }
            else
            {
                BreakCoachMessage = breakMessage;
            }
        }

        public void Dispose()
        {
            Log.Information($"Exit break coach page");
            // store new break coach message (Executing it asynchronously to not block the UI thread (should not impact the performance significantly (10-30ms)
            // Sideeffect it might not be stored if applications gets closed to fast. But this is highly unlikely) 
            StoreBreakCoachMessageAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Saves the shown message under its id. An empty message deletes the stored entry instead
        /// of saving a blank one.
        /// </summary>
        private async Task StoreBreakCoachMessageAsync()
        {
            if (_breakCoachMessage == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(_breakCoachMessage.Message))
            {
                await _breakCoachRepository.DeleteBreakMessageAsync(_breakCoachMessage);
            }
            else
            {
                await _breakCoachRepository.SetBreakMessageForIdAsync(_breakCoachMessage);
            }
        }

        public ICommand PreviousMessageAdviceNumberCommand { get; }
        private async void PreviousMessageAdviceNumberCommandExecute()
        {
            // Stops at id 1. The id changes before the current message is stored, so a second quick
            // tap checks the new id; the store uses the message object, not the id.
            if (_breakCoachMessageId > FIRST_BREAKCOACH_MESSAGE_ID)
            {
                BreakCoachMessageId--;
                await StoreBreakCoachMessageAsync();
                UpdateBreakMessageAsync();
            }
        }
        public ICommand NextMessageAdviceNumberCommand { get; }
        private async void NextMessageAdviceNumberCommandExecute()
        {
            // Stops at id 50; moves to the next id, stores the current message, then loads the
            // message for the next id.
            if (_breakCoachMessageId < MAXIMUM_BREAKCOACH_MESSAGE_ID)
            {
                BreakCoachMessageId++;
                await StoreBreakCoachMessageAsync();
                UpdateBreakMessageAsync();
            }
        }
    }
}
