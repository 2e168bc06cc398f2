/*
 * Popup page that only loads its XAML layout and sets no binding context.
 */
namespace TelroRo.Views.Popups;

public partial class TestPop : ContentPage
{
    public TestPop()
    {
        InitializeComponent();
    }
}
