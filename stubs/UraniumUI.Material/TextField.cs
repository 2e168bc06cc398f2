// Stand-in for UraniumUI.Material's TextField: an Entry whose text is the field's Text.
namespace UraniumUI.Material.Controls
{
    public class TextField : InputField
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextField), null, BindingMode.TwoWay);

        public TextField()
        {
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            Forward(entry, Entry.TextColorProperty, Entry.FontFamilyProperty, Entry.FontSizeProperty);
            Content = entry;
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }
}
