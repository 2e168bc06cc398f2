/*
 * Base view model whose generated PageTitle property raises change notifications for bound views.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace TelroRo.ViewModels;

public partial class BaseViewModel : ObservableObject
{
    [ObservableProperty]
    private string _pageTitle;
}
