/*
 * Maps mouse buttons to user actions in a dictionary loaded once from configuration. Lookups read
 * the dictionary. Each change updates it and writes the whole map back, blocking until the store
 * completes.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    /// <summary>
    /// Keeps the action of each mouse button in the configuration.
    /// </summary>
    public class MouseButtonConverterService : IMouseButtonConverterService
    {
        private readonly IConfigurationRepository _configurationRepository;
        private readonly Dictionary<BrimeViaMouseButtonType, UserActionType> _actions;

        public MouseButtonConverterService(IConfigurationRepository configurationRepository)
        {
            _configurationRepository = configurationRepository;
            // With no stored map the dictionary starts empty, so every button gives null.
            _actions = configurationRepository.ReadAsync<Dictionary<BrimeViaMouseButtonType, UserActionType>>(ConfigType.MouseButtonActions)
                                              .GetAwaiter().GetResult() ?? new();
        }

        /// <summary>
        /// Gives the enum name of the stored action, or null when the button has none.
        /// </summary>
        public string? ToString(BrimeViaMouseButtonType buttonType) => ToType(buttonType)?.ToString();

        public UserActionType? ToType(BrimeViaMouseButtonType buttonType) =>
            _actions.TryGetValue(buttonType, out var action) ? action : null;

        public void StoreButtonAction(BrimeViaMouseButtonType buttonType, UserActionType actionType)
        {
            _actions[buttonType] = actionType;
            // Stores a copy, so the stored object is not the live dictionary that later changes
            // modify.
            _configurationRepository.StoreAsync(new Dictionary<BrimeViaMouseButtonType, UserActionType>(_actions), ConfigType.MouseButtonActions)
                                    .GetAwaiter().GetResult();
        }
    }
}
