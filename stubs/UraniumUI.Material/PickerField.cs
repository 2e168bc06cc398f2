// Stand-in for UraniumUI.Material's PickerField: a Picker over ItemsSource whose selection is
// SelectedItem; a new selection runs SelectedValueChangedCommand with the item.
using System.Collections;
using System.Windows.Input;

namespace UraniumUI.Material.Controls
{
    public class PickerField : InputField
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PickerField), propertyChanged: (b, _, _) => ((PickerField)b).ShowSelection());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PickerField), null, BindingMode.TwoWay, propertyChanged: (b, _, _) => ((PickerField)b).ShowSelection());
        public static readonly BindableProperty SelectedValueChangedCommandProperty = BindableProperty.Create(nameof(SelectedValueChangedCommand), typeof(ICommand), typeof(PickerField));

        private readonly Picker _picker = new();

        public PickerField()
        {
            Forward(_picker, Picker.TextColorProperty, Picker.FontFamilyProperty, Picker.FontSizeProperty);
            _picker.SelectedIndexChanged += OnPickerSelectedIndexChanged;
            Content = _picker;
        }

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ICommand SelectedValueChangedCommand { get => (ICommand)GetValue(SelectedValueChangedCommandProperty); set => SetValue(SelectedValueChangedCommandProperty, value); }

        /// <summary>
        /// The picker in this field, where the user makes the choice.
        /// </summary>
        public Picker Picker => _picker;

        /// <summary>
        /// Shows the item of ItemsSource that equals SelectedItem.
        /// </summary>
        private void ShowSelection()
        {
            if (_picker.ItemsSource != ItemsSource)
            {
                _picker.ItemsSource = ItemsSource;
            }
            _picker.SelectedIndex = ItemsSource == null || SelectedItem == null ? -1 : ItemsSource.IndexOf(SelectedItem);
        }

        private void OnPickerSelectedIndexChanged(object? sender, EventArgs e)
        {
            var item = _picker.SelectedItem;
            if (item == null || Equals(item, SelectedItem))
            {
                return;
            }
            SelectedItem = item;
            if (SelectedValueChangedCommand?.CanExecute(item) == true)
            {
                SelectedValueChangedCommand.Execute(item);
            }
        }
    }
}
