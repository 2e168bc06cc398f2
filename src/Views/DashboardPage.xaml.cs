/*
 * Shows the dashboard, binding the page and its working-time chart to the given view model.
 */
using Syncfusion.Maui.Toolkit.Charts;
using TelroRo.ViewModels;

namespace TelroRo.Views;

public partial class DashboardPage : ContentPage
{
    public DashboardPage(DashboardPageViewModel viewModel)
    {
        // Runs first so WorkingTimeChart exists before its binding context is set.
        InitializeComponent();
        BindingContext = viewModel;             
        WorkingTimeChart.BindingContext = viewModel;

    }

}
