/*
 * Page bound to its view model, which DI supplies when building it.
 */
using TelroRo.ViewModels;

namespace TelroRo.Views;

public partial class FitCoachPage : ContentPage
{
	public FitCoachPage(FitCoachPageViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}
}
