namespace BrimeVia_Tools.BrimeVia_Break.Application.Services
{
    /// <summary>
    /// Reports keyboard and mouse use of the whole desktop.
    /// </summary>
    public interface IKeyboardMouseHook
    {
        event EventHandler OnKeyboardEvent;
        event EventHandler OnMouseEvent;
    }
}
