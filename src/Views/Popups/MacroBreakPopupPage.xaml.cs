/*
 * Displays break advice by making the health coach's advice model the page's binding source.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Coaches;

namespace TelroRo.Views.Popups;

public partial class MacroBreakPopupPage : ContentPage
{
	public MacroBreakPopupPage(IHealthCoach healthCoach)
	{
		InitializeComponent();
        // Set after InitializeComponent, so the elements it created inherit this model.
        BindingContext = healthCoach.BreakAdviceContextModel;
	}
}
