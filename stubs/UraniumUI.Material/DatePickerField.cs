// Stand-in for UraniumUI.Material's DatePickerField: a DatePicker whose date is the field's Date.
namespace UraniumUI.Material.Controls
{
    public class DatePickerField : InputField
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(DatePickerField), null, BindingMode.TwoWay);

        public DatePickerField()
        {
            var datePicker = new DatePicker();
            datePicker.SetBinding(DatePicker.DateProperty, new Binding(nameof(Date), BindingMode.TwoWay, source: this));
            Forward(datePicker, DatePicker.TextColorProperty, DatePicker.FontFamilyProperty, DatePicker.FontSizeProperty);
            Content = datePicker;
        }

        public DateTime? Date { get => (DateTime?)GetValue(DateProperty); set => SetValue(DateProperty, value); }
    }
}
