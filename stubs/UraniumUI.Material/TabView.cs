// Stand-in for UraniumUI.Material's TabView: a row of buttons, one per visible tab, and the
// content of the chosen tab below (or above, with the tabs at the bottom).
using System.Collections.ObjectModel;

namespace UraniumUI.Material.Controls
{
    public enum TabViewTabPlacement
    {
        Top,
        Bottom
    }

    public class TabItem : BindableObject
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TabItem));
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(TabItem));
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(TabItem), true);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    }

    public class TabView : ContentView
    {
        public static readonly BindableProperty TabPlacementProperty = BindableProperty.Create(nameof(TabPlacement), typeof(TabViewTabPlacement), typeof(TabView), propertyChanged: (b, _, _) => ((TabView)b).Refresh());
        public static readonly BindableProperty SelectedTabProperty = BindableProperty.Create(nameof(SelectedTab), typeof(TabItem), typeof(TabView), propertyChanged: (b, _, _) => ((TabView)b).Refresh());

        private readonly HorizontalStackLayout _header = new();
        private readonly ContentView _body = new();

        public TabView()
        {
            Tabs.CollectionChanged += (_, e) =>
            {
                foreach (TabItem tab in e.NewItems ?? Array.Empty<TabItem>())
                {
                    tab.PropertyChanged += (_, _) => Refresh();
                }
                Refresh();
            };
            Content = new VerticalStackLayout { Children = { _header, _body } };
        }

        public ObservableCollection<TabItem> Tabs { get; } = new();

        public TabViewTabPlacement TabPlacement { get => (TabViewTabPlacement)GetValue(TabPlacementProperty); set => SetValue(TabPlacementProperty, value); }

        /// <summary>
        /// The tab whose content is shown; the first visible tab when none is chosen.
        /// </summary>
        public TabItem? SelectedTab { get => (TabItem?)GetValue(SelectedTabProperty); set => SetValue(SelectedTabProperty, value); }

        /// <summary>
        /// The buttons of the visible tabs; tapping one chooses its tab.
        /// </summary>
        public IEnumerable<Button> TabButtons => _header.Children.OfType<Button>();

        private void Refresh()
        {
            var visibleTabs = Tabs.Where(t => t.IsVisible).ToList();
            var shown = SelectedTab != null && visibleTabs.Contains(SelectedTab) ? SelectedTab : visibleTabs.FirstOrDefault();

            _header.Children.Clear();
            foreach (var tab in visibleTabs)
            {
                _header.Children.Add(new Button { Text = tab.Title, Command = new Command(() => SelectedTab = tab) });
            }
            _body.Content = shown?.Content;

            var layout = (VerticalStackLayout)Content;
            layout.Children.Clear();
            layout.Children.Add(TabPlacement == TabViewTabPlacement.Top ? _header : _body);
            layout.Children.Add(TabPlacement == TabViewTabPlacement.Top ? _body : _header);
        }
    }
}
