// Stand-in for UraniumUI.Material's input fields: a MAUI control in a ContentView, with the
// look properties that the app's styles set.
[assembly: XmlnsDefinition("http://schemas.enisn-projects.io/dotnet/maui/uraniumui/material", "UraniumUI.Material.Controls")]

namespace UraniumUI.Material.Controls
{
    public abstract class InputField : ContentView
    {
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(InputField));
        /// <summary>
        /// TitleColor, CornerRadius, BorderColor, AccentColor and BorderThickness are only stored
        /// here, as this stub draws no outline or title; UraniumUI's fields use them for both.
        /// </summary>
        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(nameof(TitleColor), typeof(Color), typeof(InputField));
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(InputField));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(InputField), 14d);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(InputField));
        /// <summary>
        /// Only stored in this stub, which builds no clear button; UraniumUI's fields show one that
        /// empties the value when this is true.
        /// </summary>
        public static readonly BindableProperty AllowClearProperty = BindableProperty.Create(nameof(AllowClear), typeof(bool), typeof(InputField), true);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(InputField));
        public static readonly BindableProperty AccentColorProperty = BindableProperty.Create(nameof(AccentColor), typeof(Color), typeof(InputField));
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(InputField), 1d);

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color TitleColor { get => (Color)GetValue(TitleColorProperty); set => SetValue(TitleColorProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public bool AllowClear { get => (bool)GetValue(AllowClearProperty); set => SetValue(AllowClearProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color AccentColor { get => (Color)GetValue(AccentColorProperty); set => SetValue(AccentColorProperty, value); }
        public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }

        /// <summary>
        /// Passes the look properties on to the inner control.
        /// </summary>
        protected void Forward(BindableObject control, BindableProperty textColor, BindableProperty fontFamily, BindableProperty fontSize)
        {
            control.SetBinding(textColor, new Binding(nameof(TextColor), source: this));
            control.SetBinding(fontFamily, new Binding(nameof(FontFamily), source: this));
            control.SetBinding(fontSize, new Binding(nameof(FontSize), source: this));
        }
    }
}
