using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents;

namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    public interface IMouseButtonConverterService
    {
        /// <summary>
        /// The name of the action stored for the button, null when none is stored.
        /// </summary>
        string? ToString(BrimeViaMouseButtonType buttonType);
        UserActionType? ToType(BrimeViaMouseButtonType buttonType);
        void StoreButtonAction(BrimeViaMouseButtonType buttonType, UserActionType actionType);
    }
}
