using CommunityToolkit.Mvvm.ComponentModel;
using BrimeVia_Tools.BrimeVia_Break.Application.Licensing;
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Licensing;
using BrimeVia_Tools.BrimeVia_Break.Domain.Languages;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using TelroRo.Models;
using Serilog;
using System.Windows.Input;
using System.Linq;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace TelroRo.ViewModels
{
    public partial class FitCoachPageViewModel : BaseViewModel
    {

        // Class constants
        // --------------------
        // Pre define messages ID's for fitcoach
        private const int FIRST_FITCOACH_MESSAGE_ID = 1;
        /// <summary>
        /// Message numbers are paged from 1 up to this value; navigation stops at either end.
        /// </summary>
        private const int MAXIMUM_FITCOACH_MESSAGE_ID = 50;
        private const string DEFAULT_COMPANY_URL = "https://www.vendor.example";

        // Service references (injected)
        private readonly ILicenseValidator _licenseValidator;
        private readonly IFitCoachRepository _fitCoachRepository;
        private readonly IMessageUsageRepository _messageUsageRepository;
        private readonly IExcersiseService _exerciseService;

        // Class variables
        // Message data
        private string _groupSelectionText = string.Empty;
        private int _messageNumber = FIRST_FITCOACH_MESSAGE_ID;
        private FitCoachMessage? _fitCoachMessage;

        private List<ExerciseView> _exercises = [];

        // Class properties
        public int MessageNumber
        {
            get => _messageNumber;
            set => SetProperty(ref _messageNumber, value);
        }

        public List<ExerciseView> Exercises
        {
            get => _exercises;
            set => SetProperty(ref _exercises, value);
        }

        // Class constructor
        public FitCoachPageViewModel(ILicenseValidator licenseValidator, IFitCoachRepository fitCoachRepository, IMessageUsageRepository messageUsageRepository, IExcersiseService exerciseService)
        {

            Log.Information("Init fitcoach coach page");

            // Dependency injection
            _licenseValidator = licenseValidator;
            _fitCoachRepository = fitCoachRepository;
            _messageUsageRepository = messageUsageRepository;
            _exerciseService = exerciseService;

            // Create the message navigation commands
            NextAdviceMessageNumberCommand = new Command(NextAdviceMessageNumberCommandExecute);
            PreviousAdviceMessageNumberCommand = new Command(PreviousAdviceMessageNumberCommandExecute);

            // Don't do any database lookup in the constructor, it is not allowed to do asyncronous commands
            // because at a certain moment Task derived classes are used.
            Initialize();
        }

        /// <summary>
        /// Uses async void so the constructor can start loading; exceptions are caught here because
        /// callers cannot await it.
        /// </summary>
        private async void Initialize()
        {
            try
            {
                // Lead all exerscises from database
                IReadOnlyList<Excersise> exercises = await _exerciseService.GetAllExsercisesAsync();
                // Exercises must be loaded before the message, because selection is set on these
                // view items.
                Exercises = [.. exercises.Select(e => new ExerciseView(e))];

                // Load message for messagenumber
                await UpdateBreakMessageAsync();

                // Only show selected messages
                UpdateFilter();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error initializing FitCoachPageViewModel");
            }
        }

        // Navigate through messags, and read current
        // ----------------------------------------------
        private async Task UpdateBreakMessageAsync()
        {
            try
            {
                // Store the new messagenumber
                _fitCoachMessage = await _fitCoachRepository.GetFitCoachMessageForIdAsync(_messageNumber);

                // No stored message yet: an unsaved one is created for this number with nothing
                // selected, so it gets persisted only once exercises are chosen.
                if (_fitCoachMessage == null)
                {
                    _fitCoachMessage = new() { Id = _messageNumber };
                    Exercises.ForEach(e => e.IsSelected = false);
                    return;
                }

                // Contains relies on equality between the message exercises and the loaded
                // instances, so selection works only if they compare equal.
                Exercises.ForEach(e => e.IsSelected = _fitCoachMessage.Excersises.Contains(e.Exercise));

            }
            catch (Exception ex) 
            {
                Console.WriteLine(ex);
                // No message is loaded for this number, so the next store cannot write to the old one.
                _fitCoachMessage = null;
            }
        }

        // Filter
        private void UpdateFilter()
        {
        }

        // Adivce messag down, retrieve new advice message
        // ---------------------------------------------------
        public ICommand PreviousAdviceMessageNumberCommand { get; }
        private async void PreviousAdviceMessageNumberCommandExecute()
        {
            try
            {
                // Only when a break message is loaded
                if (_messageNumber > FIRST_FITCOACH_MESSAGE_ID)
                {
                    // Decrease the MessageNumber to get the previous message; before the store, so a
                    // second quick tap checks the new number
                    MessageNumber--;

                    // Store the previous updates
                    await StoreFitCoachMessageAsync();

                    // Read the message from storage
                    await UpdateBreakMessageAsync();
                }   
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error storing the fitcoach message");
            }
        }

        // Advice messag up, retrieve new advice message
        // ------------------------------------------------
        public ICommand NextAdviceMessageNumberCommand { get; }
        private async void NextAdviceMessageNumberCommandExecute()
        {
            try
            {
                // Break message load?
                if (_messageNumber < MAXIMUM_FITCOACH_MESSAGE_ID)
                {
                    // Increase the MessageNumber to get the next message; before the store, so a
                    // second quick tap checks the new number
                    MessageNumber++;

                    // Store the previous updates
                    await StoreFitCoachMessageAsync();


                    // Read the message from storage
                    await UpdateBreakMessageAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error storing the fitcoach message");
            }
        }

        private void AddToFitCoachMessageWhenSelected(ExerciseView exerciseView)
        {
            if(exerciseView.IsSelected == true) 
            {
                _fitCoachMessage?.Excersises.Add(exerciseView.Exercise);
            }
        }

        // Store the custom group defenition of Fit coach message
        private async Task StoreFitCoachMessageAsync()
        {
            
            if (_fitCoachMessage != null)
            {
                // Rebuilds the exercise list from the current checkboxes, so the stored selection
                // always mirrors the UI.
                _fitCoachMessage.Excersises.Clear();
                _exercises.ForEach(e => AddToFitCoachMessageWhenSelected(e));

                // A message with no selected exercises is deleted instead of stored.
                if (_fitCoachMessage.Excersises.Count() == 0)
                {
                    await _fitCoachRepository.DeleteFitCoachMessage(_fitCoachMessage);
                    return;
                }

                // Store the messsage itself
                await _fitCoachRepository.SetFitCoachMessageForIdAsync(_fitCoachMessage);

                // Store it's default usage 
                MessageUsage? usage = await _messageUsageRepository.GetMessageByIdAsync(_fitCoachMessage.Id);
                // A usage record is created only the first time, so existing usage settings are
                // not overwritten.
                if (usage == null)
                {
                    // Only store deafult msg usage when this is new.
                    MessageUsage msgUsage = new (_fitCoachMessage.Id) { UseExcersise = true };
                    await _messageUsageRepository.StoreAsync(msgUsage);
                }
            }     
        }

    }
}
