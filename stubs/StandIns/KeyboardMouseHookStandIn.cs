// Stand-in for the desktop's keyboard and mouse hook: raises an event for each keyboard or mouse
// use that the host (or a test) reports.
using BrimeVia_Tools.BrimeVia_Break.Application.Services;

namespace StandIns
{
    public class KeyboardMouseHookStandIn : IKeyboardMouseHook
    {
        public event EventHandler? OnKeyboardEvent;
        public event EventHandler? OnMouseEvent;

        public void RaiseKeyboardEvent() => OnKeyboardEvent?.Invoke(this, EventArgs.Empty);

        public void RaiseMouseEvent() => OnMouseEvent?.Invoke(this, EventArgs.Empty);
    }
}
