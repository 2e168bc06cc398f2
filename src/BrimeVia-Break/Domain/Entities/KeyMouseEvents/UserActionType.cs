namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents
{
    /// <summary>
    /// The actions a mouse button can be given; NoAction leaves the button as it is.
    /// </summary>
    public enum UserActionType
    {
        NoAction,
        DoubleClick,
        Copy,
        Paste,
        Undo
    }
}
