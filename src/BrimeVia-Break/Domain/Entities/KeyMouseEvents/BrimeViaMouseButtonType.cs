/*
 * Mouse buttons that ButtonTypeView pairs with an action; no left button.
 */
namespace BrimeVia_Tools.BrimeVia_Break.Domain.Entities.KeyMouseEvents
{
    public enum BrimeViaMouseButtonType
    {
        RightButton,
        ScrollWheelButton,
        ExtendedButton1,
        ExtendedButton2
    }
}
