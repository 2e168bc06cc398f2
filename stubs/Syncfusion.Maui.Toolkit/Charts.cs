// Stand-in for the chart controls of Syncfusion.Maui.Toolkit: each series turns the items of its
// ItemsSource into the points it plots (X from XBindingPath, Y from YBindingPath). Nothing is
// drawn: the charts hand their binding context on to their series and axes.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/maui/toolkit", "Syncfusion.Maui.Toolkit.Charts")]

namespace Syncfusion.Maui.Toolkit.Charts
{
    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries), propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty XBindingPathProperty = BindableProperty.Create(nameof(XBindingPath), typeof(string), typeof(ChartSeries), propertyChanged: (b, _, _) => ((ChartSeries)b).UpdatePoints());
        public static readonly BindableProperty YBindingPathProperty = BindableProperty.Create(nameof(YBindingPath), typeof(string), typeof(ChartSeries), propertyChanged: (b, _, _) => ((ChartSeries)b).UpdatePoints());
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(ChartSeries));
        public static readonly BindableProperty PaletteBrushesProperty = BindableProperty.Create(nameof(PaletteBrushes), typeof(IList<Brush>), typeof(ChartSeries));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string XBindingPath { get => (string)GetValue(XBindingPathProperty); set => SetValue(XBindingPathProperty, value); }
        public string YBindingPath { get => (string)GetValue(YBindingPathProperty); set => SetValue(YBindingPathProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public IList<Brush> PaletteBrushes { get => (IList<Brush>)GetValue(PaletteBrushesProperty); set => SetValue(PaletteBrushesProperty, value); }

        /// <summary>
        /// The plotted points, one per item.
        /// </summary>
        public IReadOnlyList<(object? X, double Y)> Points { get; private set; } = [];

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var series = (ChartSeries)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= series.OnItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += series.OnItemsChanged;
            }
            series.UpdatePoints();
        }

        private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e) => UpdatePoints();

        private void UpdatePoints()
        {
            Points = ItemsSource == null
                ? []
                : ItemsSource.Cast<object>().Select(item => (Read(item, XBindingPath), Convert.ToDouble(Read(item, YBindingPath) ?? 0d))).ToList();
        }

        private static object? Read(object item, string? path) =>
            path == null ? null : item.GetType().GetProperty(path)?.GetValue(item);
    }

    public class CartesianSeries : ChartSeries
    {
    }

    public class ColumnSeries : CartesianSeries
    {
    }

    public class CircularSeries : ChartSeries
    {
    }

    public class PieSeries : CircularSeries
    {
    }

    public class DoughnutSeries : CircularSeries
    {
    }

    public class ChartAxisTitle : BindableObject
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ChartAxisTitle));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    public abstract class ChartAxis : BindableObject
    {
        public ChartAxisTitle? Title { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    /// <summary>
    /// Base of the charts: hands the binding context on to the series and axes.
    /// </summary>
    public abstract class ChartBase : ContentView
    {
        protected abstract IEnumerable<BindableObject> Parts { get; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var part in Parts)
            {
                SetInheritedBindingContext(part, BindingContext);
            }
        }

        protected ObservableCollection<T> NewPartCollection<T>() where T : BindableObject
        {
            var parts = new ObservableCollection<T>();
            parts.CollectionChanged += (_, _) => OnBindingContextChanged();
            return parts;
        }
    }

    [ContentProperty(nameof(Series))]
    public class SfCartesianChart : ChartBase
    {
        public SfCartesianChart()
        {
            Series = NewPartCollection<CartesianSeries>();
            XAxes = NewPartCollection<ChartAxis>();
            YAxes = NewPartCollection<ChartAxis>();
        }

        public ObservableCollection<CartesianSeries> Series { get; }
        public ObservableCollection<ChartAxis> XAxes { get; }
        public ObservableCollection<ChartAxis> YAxes { get; }

        protected override IEnumerable<BindableObject> Parts =>
            Series.Cast<BindableObject>().Concat(XAxes.Concat(YAxes).SelectMany(a => new BindableObject?[] { a, a.Title }).OfType<BindableObject>());
    }

    [ContentProperty(nameof(Series))]
    public class SfCircularChart : ChartBase
    {
        public SfCircularChart()
        {
            Series = NewPartCollection<CircularSeries>();
        }

        public ObservableCollection<CircularSeries> Series { get; }

        protected override IEnumerable<BindableObject> Parts => Series;
    }
}
