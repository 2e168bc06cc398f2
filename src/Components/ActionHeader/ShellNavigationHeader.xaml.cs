/*
 * Header view whose HeaderName is a bindable property, so XAML can bind or style the title; its
 * default is an empty string.
 */
namespace TelroRo.Components.ActionHeader;

public partial class ShellNavigationHeader : ContentView
{
    public static readonly BindableProperty HeaderNameProperty = BindableProperty.Create(nameof(HeaderName), typeof(string), typeof(ShellNavigationHeader), string.Empty);

    public ShellNavigationHeader()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The title shown in the shell's title bar.
    /// </summary>
    public string HeaderName
    {
        get => (string)GetValue(HeaderNameProperty);
        set => SetValue(HeaderNameProperty, value);
    }
}
