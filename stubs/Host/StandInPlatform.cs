// Stand-in for the desktop platform's start of the app: it sets the dispatcher, builds the app
// through MauiProgram, gives the application, its windows and every element in them a handler
// carrying the MauiContext, and opens and closes windows when the app asks for it.
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;
using TelroRo;

namespace Host
{
    public static class StandInPlatform
    {
        public static StandInDispatcher Dispatcher { get; } = new();

        /// <summary>
        /// Starts the app and opens its first window.
        /// </summary>
        public static (MauiApp MauiApp, Window Window) Start()
        {
            DispatcherProvider.SetCurrent(Dispatcher);
            DependencyService.Register<IFontNamedSizeService, StandInFontNamedSizes>();
            var mauiApp = MauiProgram.CreateMauiApp();
            var context = new MauiContext(mauiApp.Services);
            var application = (Application)mauiApp.Services.GetRequiredService<IApplication>();
            application.Handler = new StandInHandler(context, (command, args) => OnApplicationCommand(application, context, command, args));
            return (mauiApp, OpenWindow(application, context, null));
        }

        private static Window OpenWindow(Application application, IMauiContext context, IPersistedState? state)
        {
            var window = (Window)((IApplication)application).CreateWindow(state == null ? new ActivationState(context) : new ActivationState(context, state));
            window.DescendantAdded += (_, e) => Attach(e.Element, context);
            Attach(window, context);
            if (window.Page is Shell shell)
            {
                shell.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(Shell.CurrentItem))
                    {
                        CreateShownPage(shell);
                    }
                };
                CreateShownPage(shell);
            }
            ((IWindow)window).Created();
            ((IWindow)window).Activated();
            Console.WriteLine($"Window opened: {window.Page?.Title}");
            return window;
        }

        /// <summary>
        /// Builds the page of the shell's current content, as the platform's shell view does.
        /// </summary>
        private static void CreateShownPage(Shell shell)
        {
            ((IShellContentController)shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
        }

        private static void Attach(Element element, IMauiContext context)
        {
            element.Handler ??= new StandInHandler(context);
            foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            {
                Attach(child, context);
            }
        }

        private static void OnApplicationCommand(Application application, IMauiContext context, string command, object? args)
        {
            if (command == nameof(IApplication.OpenWindow) && args is OpenWindowRequest request)
            {
                OpenWindow(application, context, request.State);
            }
            else if (command == nameof(IApplication.CloseWindow) && args is Window window)
            {
                ((IWindow)window).Destroying();
                Console.WriteLine($"Window closed: {window.Page?.Title}");
            }
        }
    }

    /// <summary>
    /// The platform's sizes for named font sizes such as Medium.
    /// </summary>
    public class StandInFontNamedSizes : IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro or NamedSize.Caption => 10,
            NamedSize.Small => 12,
            NamedSize.Large or NamedSize.Subtitle => 20,
            NamedSize.Title => 24,
            NamedSize.Header => 32,
            _ => 14
        };
    }
}
