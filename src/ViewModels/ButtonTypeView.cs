using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents;

namespace TelroRo.ViewModels
{
    /// <summary>
    /// One action offered for one mouse button. Equal when button and action are, so a picker finds
    /// the current choice among its items.
    /// </summary>
    public class ButtonTypeView
    {
        public BrimeViaMouseButtonType BrimeViaType { get; set; }
        public UserActionType Type { get; set; }
        public string Name { get; set; } = string.Empty;

        public override bool Equals(object? obj) => obj is ButtonTypeView other && other.BrimeViaType == BrimeViaType && other.Type == Type;

        public override int GetHashCode() => HashCode.Combine(BrimeViaType, Type);

        public override string ToString() => Name;
    }
}
