using TelroRo.ViewModels;

namespace TelroRo.Views;

public partial class SettingsPage : ContentPage
{
    /// <summary>
    /// View model comes from the constructor, so bindings use it.
    /// </summary>
    public SettingsPage(SettingsPageViewModel viewModel)
    {
        InitializeComponent();
        // Set after InitializeComponent so XAML bindings resolve against it.
        BindingContext = viewModel;
    }
}
