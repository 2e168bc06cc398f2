/*
 * Popup page whose bindings resolve against the break advice model supplied by the injected health
 * coach.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Coaches;

namespace TelroRo.Views.Popups;

public partial class MicroBreakPopupPage : ContentPage
{
    public MicroBreakPopupPage(IHealthCoach healthCoach)
    {
        InitializeComponent();
        BindingContext = healthCoach.BreakAdviceContextModel;
    }
}
