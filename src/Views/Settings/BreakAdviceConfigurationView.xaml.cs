using TelroRo.ViewModels.Settings;

namespace TelroRo.Views.Settings;

public partial class BreakAdviceConfigurationView : ContentView
{
    public BreakAdviceConfigurationView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The view model comes from DI once a handler, and with it the services, is attached.
    /// </summary>
    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
        BindingContext = Handler?.MauiContext?.Services.GetService<BreakAdviceConfigurationViewModel>();
    }
}
