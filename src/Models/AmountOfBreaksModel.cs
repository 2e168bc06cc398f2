/*
 * Carries two double values: an amount of macro breaks and of micro breaks.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace TelroRo.Models
{
    public class AmountOfBreaksModel
    {
        public double MacroBreaks { get; set; }
        public double MicroBreaks { get; set; }
    }
}
