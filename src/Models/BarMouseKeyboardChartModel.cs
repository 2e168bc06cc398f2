/*
 * One bar of a chart: a required hour label plus mouse, keyboard and a third double value.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace TelroRo.Models
{
    public class BarMouseKeyboardChartModel
    {
        /// <summary>
        /// Required, so every object initializer must set the hour label.
        /// </summary>
        public required string Hour { get; set; }
        public double MouseUsage { get; set; }
        public double KeyboardUsage { get; set; }
        public double thirdValue { get; set; }
    }
}
