/*
 * One macro-break chart slice: a time value and its required legend label.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace TelroRo.Models
{
    public class MacroChartModel
    {
        public double MacroTime { get; set; }
        public required string LegendName { get; set; }
    }
}
