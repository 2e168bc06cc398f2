/*
 * One micro-break chart slice: a time value and its required legend label.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace TelroRo.Models
{
    public class MicroChartModel
    {
        public double MicroTime { get; set; }
        public required string LegendName { get; set; }
    }
}
