/*
 * Wires the page's button events to commands on the injected view model, which also serves as the
 * binding context. Pressing up or down starts desk movement, which a release or the pointer
 * leaving the button stops; the go-to and store buttons run a command for one work position.
 */
using TelroRo.ViewModels;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities;

namespace TelroRo.Views;

public partial class SitStandCoachPage : ContentPage
{
	private readonly SitStandCoachPageViewModel _viewModel;

	public SitStandCoachPage(SitStandCoachPageViewModel viewModel)
	{
		InitializeComponent();
		_viewModel = viewModel;
		BindingContext = viewModel;
	}
	private void OnUpPressed(object sender, EventArgs e) => _viewModel.MoveDeskUp.Execute(null);
	private void OnDownPressed(object sender, EventArgs e) => _viewModel.MoveDeskDown.Execute(null);
	/// <summary>
	/// The position goes to a view-model method that returns the command to run, not as a command
	/// parameter.
	/// </summary>
	private void OnGotoStandPressed(object sender, EventArgs e) => _viewModel.MoveToPosition(WorkPosition.Standing).Execute(null);
	private void OnGotoSitStandPressed(object sender, EventArgs e) => _viewModel.MoveToPosition(WorkPosition.SittingStanding).Execute(null);
	private void OnGotoSitPressed(object sender, EventArgs e) => _viewModel.MoveToPosition(WorkPosition.Sitting).Execute(null);
	private void OnReleased(object sender, EventArgs e) => _viewModel.StopMovingDesk.Execute(null);
	private void OnStoreStandHeightPressed(object sender, EventArgs e) => _viewModel.StorePosition(WorkPosition.Standing).Execute(null);
	private void OnStoreSitStandHeightPressed(object sender, EventArgs e) => _viewModel.StorePosition(WorkPosition.SittingStanding).Execute(null);
	private void OnStoreSitHeightPressed(object sender, EventArgs e) => _viewModel.StorePosition(WorkPosition.Sitting).Execute(null);
	/// <summary>
	/// Stopping here too halts the desk when the pointer leaves the button, not only on release.
	/// </summary>
	private void OnPointerExited(object sender, PointerEventArgs e) => _viewModel.StopMovingDesk.Execute(null);
}
