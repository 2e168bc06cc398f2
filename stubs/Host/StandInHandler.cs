// Stand-in for the platform's handlers: it carries the MauiContext, so elements reach the app's
// services, and passes the commands sent to it (such as OpenWindow) on to the host.
namespace Host
{
    public class StandInHandler : IViewHandler
    {
        private readonly Action<string, object?>? _onCommand;

        public StandInHandler(IMauiContext mauiContext, Action<string, object?>? onCommand = null)
        {
            MauiContext = mauiContext;
            _onCommand = onCommand;
        }

        public IMauiContext? MauiContext { get; private set; }
        public IElement? VirtualView { get; private set; }
        IView? IViewHandler.VirtualView => VirtualView as IView;
        public object? PlatformView => null;
        public object? ContainerView => null;
        public bool HasContainer { get; set; }

        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        public void Invoke(string command, object? args = null) => _onCommand?.Invoke(command, args);
        public void DisconnectHandler() => VirtualView = null;
        public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
        public void PlatformArrange(Rect frame) { }
    }
}
