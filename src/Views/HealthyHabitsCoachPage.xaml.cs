/*
 * Page bound to its injected view model, which it also keeps so the view model can be disposed
 * when the page disappears.
 */
using TelroRo.ViewModels;

namespace TelroRo.Views;

public partial class HealthyHabitsCoachPage : ContentPage
{
	private readonly HealthyHabitsCoachPageViewModel _viewModel;

	public HealthyHabitsCoachPage(HealthyHabitsCoachPageViewModel viewModel)
	{
		InitializeComponent();
		_viewModel = viewModel;
		BindingContext = viewModel;
	}

	/// <summary>
	/// Leaving the page stores the message shown.
	/// </summary>
	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		_viewModel.Dispose();
	}
}
