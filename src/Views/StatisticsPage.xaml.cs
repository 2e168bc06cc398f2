using TelroRo.ViewModels;

namespace TelroRo.Views;

public partial class StatisticsPage : ContentPage
{
	private readonly StatisticsPageViewModel _viewModel;

	public StatisticsPage(StatisticsPageViewModel viewModel)
	{
		InitializeComponent();
		_viewModel = viewModel;
		BindingContext = viewModel;
	}

	/// <summary>
	/// Each visit shows the usage recorded up to now.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();
		_viewModel.UpdateChartData();
	}
}
