/*
 * Builds the settings UI in code: a tab view of timer, LED, popup, license, mouse-button and
 * break-message tabs. Its inputs and buttons bind by property name to the injected view model.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using TelroRo.ViewModels;
using TelroRo.Views.Settings;
using Material = UraniumUI.Material.Controls;

namespace TelroRo.Views;

public partial class SettingsPage : ContentPage
{
    public SettingsPage(SettingsPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    private void InitializeComponent()
    {
        Title = "Settings";

        var rootLayout = new VerticalStackLayout { Padding = new Thickness(0) };
        var tabView = new Material.TabView { TabPlacement = Material.TabViewTabPlacement.Top };

        // Health timers
        var healthTab = new Material.TabItem { Title = "Health timers", IsVisible = true };
        var healthLayout = new VerticalStackLayout { Padding = new Thickness(20), Spacing = 20 };

        var microbreakRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 20 };
        var microbreakTimeLabel = new Label { Text = "Time for micro break (min):", Style = (Style)FindResource("SubTitleStyle") };
        microbreakRow.Children.Add(microbreakTimeLabel);
        var microbreakTimeField = new Material.TextField { Style = (Style)FindResource("InputFieldStyle") };
        microbreakTimeField.SetBinding(Material.TextField.TextProperty, "MicrobreakTime");
        microbreakRow.Children.Add(microbreakTimeField);
        var microbreakDurationLabel = new Label { Text = "Time for micro break (sec):", Style = (Style)FindResource("SubTitleStyle") };
        microbreakRow.Children.Add(microbreakDurationLabel);
        var microbreakDurationField = new Material.TextField { Style = (Style)FindResource("InputFieldStyle") };
        microbreakDurationField.SetBinding(Material.TextField.TextProperty, "MicrobreakDuration");
        microbreakRow.Children.Add(microbreakDurationField);
        var microbreakApplyButton = new Button { Text = "Apply", Style = (Style)FindResource("ButtonStyle") };
        microbreakApplyButton.SetBinding(Button.CommandProperty, "MicrobreakApplyCommand");
        microbreakRow.Children.Add(microbreakApplyButton);
        var microbreakDefaultButton = new Button { Text = "Default", Style = (Style)FindResource("ButtonStyle") };
        microbreakDefaultButton.SetBinding(Button.CommandProperty, "MicrobreakDefaultCommand");
        microbreakRow.Children.Add(microbreakDefaultButton);
        healthLayout.Children.Add(microbreakRow);

        var macrobreakRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 20 };
        var macrobreakTimeLabel = new Label { Text = "Time for macro break (min):", Style = (Style)FindResource("SubTitleStyle") };
        macrobreakRow.Children.Add(macrobreakTimeLabel);
        var macrobreakTimeField = new Material.TextField { Style = (Style)FindResource("InputFieldStyle") };
        macrobreakTimeField.SetBinding(Material.TextField.TextProperty, "MacrobreakTime");
        macrobreakRow.Children.Add(macrobreakTimeField);
        var macrobreakDurationLabel = new Label { Text = "Time for macro break (sec):", Style = (Style)FindResource("SubTitleStyle") };
        macrobreakRow.Children.Add(macrobreakDurationLabel);
        var macrobreakDurationField = new Material.TextField { Style = (Style)FindResource("InputFieldStyle") };
        macrobreakDurationField.SetBinding(Material.TextField.TextProperty, "MacrobreakDuration");
        macrobreakRow.Children.Add(macrobreakDurationField);
        var macrobreakApplyButton = new Button { Text = "Apply", Style = (Style)FindResource("ButtonStyle") };
        macrobreakApplyButton.SetBinding(Button.CommandProperty, "MacrobreakApplyCommand");
        macrobreakRow.Children.Add(macrobreakApplyButton);
        var macrobreakDefaultButton = new Button { Text = "Default", Style = (Style)FindResource("ButtonStyle") };
        macrobreakDefaultButton.SetBinding(Button.CommandProperty, "MacrobreakDefaultCommand");
        macrobreakRow.Children.Add(macrobreakDefaultButton);
        healthLayout.Children.Add(macrobreakRow);

        healthTab.Content = healthLayout;
        tabView.Tabs.Add(healthTab);

        // Led control
        var ledTab = new Material.TabItem { Title = "Led Control", IsVisible = true };
        var ledGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star)),
            RowSpacing = 20,
            Padding = new Thickness(30)
        };
        var ledInfoLabel = new Label
        {
            Style = (Style)FindResource("SubTitleStyle"),
            HorizontalOptions = LayoutOptions.Start,
            Text = "Set the led color. Be aware that the color is set to the correct color when the break is proposed."
        };
        Grid.SetRow(ledInfoLabel, 0);
        ledGrid.Children.Add(ledInfoLabel);

        var ledButtonsRow = new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Orientation = StackOrientation.Horizontal,
            Spacing = 20
        };
        Grid.SetRow(ledButtonsRow, 1);
        var greenButton = new Button { Text = "Green", FontAttributes = FontAttributes.Bold, Style = (Style)FindResource("ButtonStyle") };
        greenButton.SetBinding(Button.CommandProperty, "SetLedToGreenCommand");
        greenButton.HorizontalOptions = LayoutOptions.FillAndExpand;
        greenButton.BackgroundColor = Colors.Green;
        ledButtonsRow.Children.Add(greenButton);
        var orangeButton = new Button { Text = "Orange", FontAttributes = FontAttributes.Bold, Style = (Style)FindResource("ButtonStyle") };
        orangeButton.SetBinding(Button.CommandProperty, "SetLedToOrangeCommand");
        orangeButton.HorizontalOptions = LayoutOptions.FillAndExpand;
        orangeButton.BackgroundColor = Colors.Orange;
        ledButtonsRow.Children.Add(orangeButton);
        var redButton = new Button { Text = "Red", FontAttributes = FontAttributes.Bold, Style = (Style)FindResource("ButtonStyle") };
        redButton.SetBinding(Button.CommandProperty, "SetLedToRedCommand");
        redButton.HorizontalOptions = LayoutOptions.FillAndExpand;
        redButton.BackgroundColor = Colors.Red;
        ledButtonsRow.Children.Add(redButton);
        ledGrid.Children.Add(ledButtonsRow);

        ledTab.Content = ledGrid;
        tabView.Tabs.Add(ledTab);

        // Enable microbreak
        var popupTab = new Material.TabItem { Title = "Enable Microbreak", IsVisible = false };
        var popupRow = new StackLayout
        {
            Padding = new Thickness(30, 30, 0, 0),
            Orientation = StackOrientation.Horizontal,
            Spacing = 20,
            HeightRequest = 100
        };
        var popupLabel = new Label { Text = "Show the microbreak popup window.", Style = (Style)FindResource("SubTitleStyle") };
        popupRow.Children.Add(popupLabel);
        var popupCheckBox = new CheckBox();
        popupCheckBox.SetBinding(CheckBox.IsCheckedProperty, "EnablePopup");
        popupCheckBox.Color = (Color)FindResource("AccentBlueDark");
        popupRow.Children.Add(popupCheckBox);
        popupTab.Content = popupRow;
        tabView.Tabs.Add(popupTab);

        // License
        var licenseTab = new Material.TabItem { Title = "License", IsVisible = false };
        var licenseLayout = new VerticalStackLayout { Spacing = 20, Padding = new Thickness(20) };

        var activationRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 20 };
        activationRow.SetBinding(VisualElement.IsVisibleProperty, "ShowActivationButton");
        var activationLabel = new Label { Text = "Activation code :", Style = (Style)FindResource("SubTitleStyle") };
        activationRow.Children.Add(activationLabel);
        var activationField = new Material.TextField { Style = (Style)FindResource("InputFieldStyle") };
        activationField.SetBinding(Material.TextField.TextProperty, "ActivationCode");
        activationRow.Children.Add(activationField);
        var activationApplyButton = new Button { Text = "Apply", Style = (Style)FindResource("ButtonStyle") };
        activationApplyButton.SetBinding(Button.CommandProperty, "ActivationCodeApplyCommand");
        activationRow.Children.Add(activationApplyButton);
        licenseLayout.Children.Add(activationRow);

        var licenseInfoLayout = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 20 };
        var licenseInfoLabel = new Label
        {
            Text = "License information :",
            HorizontalOptions = LayoutOptions.Start,
            Style = (Style)FindResource("SubTitleStyle")
        };
        licenseInfoLayout.Children.Add(licenseInfoLabel);
        var licenseFrame = new Frame
        {
            BorderColor = (Color)FindResource("AccentBlueDark"),
            HasShadow = false,
            Padding = new Thickness(0),
            BackgroundColor = Colors.Transparent,
            CornerRadius = 16f
        };
        var licenseEditor = new Editor { Style = (Style)FindResource("EditorFieldStyle") };
        licenseEditor.SetBinding(Editor.TextProperty, "LicenseInformation");
        licenseEditor.IsReadOnly = false;
        licenseFrame.Content = licenseEditor;
        licenseInfoLayout.Children.Add(licenseFrame);
        licenseLayout.Children.Add(licenseInfoLayout);

        licenseTab.Content = licenseLayout;
        tabView.Tabs.Add(licenseTab);

        // Mouse buttons
        var mouseTab = new Material.TabItem { Title = "Mouse Buttons", IsVisible = false };
        var mouseGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star)),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        var mouseButtonsLayout = new VerticalStackLayout
        {
            Spacing = 30,
            Padding = new Thickness(20),
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetColumn(mouseButtonsLayout, 0);

        var rightButtonRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 30 };
        var rightButtonLabel = new Label { Text = "Right mouse button", Style = (Style)FindResource("SubTitleStyle"), HorizontalOptions = LayoutOptions.Start };
        rightButtonRow.Children.Add(rightButtonLabel);
        var rightButtonPicker = new Material.PickerField();
        rightButtonPicker.SetBinding(Material.PickerField.ItemsSourceProperty, new Binding("RightMouseButtonActions", BindingMode.TwoWay));
        rightButtonPicker.SetBinding(Material.PickerField.SelectedItemProperty, new Binding("RightMouseButtonSelection", BindingMode.TwoWay));
        rightButtonPicker.SetBinding(Material.PickerField.SelectedValueChangedCommandProperty, "MouseButtonChangedCommand");
        rightButtonPicker.Style = (Style)FindResource("DropdownStyle");
        rightButtonPicker.HorizontalOptions = LayoutOptions.EndAndExpand;
        rightButtonPicker.WidthRequest = 200;
        rightButtonRow.Children.Add(rightButtonPicker);
        mouseButtonsLayout.Children.Add(rightButtonRow);

        var scrollWheelRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 30 };
        var scrollWheelLabel = new Label { Text = "Scrollwheel button", Style = (Style)FindResource("SubTitleStyle"), HorizontalOptions = LayoutOptions.Start };
        scrollWheelRow.Children.Add(scrollWheelLabel);
        var scrollWheelPicker = new Material.PickerField();
        scrollWheelPicker.SetBinding(Material.PickerField.ItemsSourceProperty, "ScrollWheelButtonActions");
        scrollWheelPicker.SetBinding(Material.PickerField.SelectedItemProperty, "ScrollWheelButtonSelection");
        scrollWheelPicker.SetBinding(Material.PickerField.SelectedValueChangedCommandProperty, "MouseButtonChangedCommand");
        scrollWheelPicker.Style = (Style)FindResource("DropdownStyle");
        scrollWheelPicker.HorizontalOptions = LayoutOptions.EndAndExpand;
        scrollWheelPicker.WidthRequest = 200;
        scrollWheelRow.Children.Add(scrollWheelPicker);
        mouseButtonsLayout.Children.Add(scrollWheelRow);

        var buttonOneRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 30 };
        var buttonOneLabel = new Label { Text = "Button One", Style = (Style)FindResource("SubTitleStyle"), HorizontalOptions = LayoutOptions.Start };
        buttonOneRow.Children.Add(buttonOneLabel);
        var buttonOnePicker = new Material.PickerField();
        buttonOnePicker.SetBinding(Material.PickerField.ItemsSourceProperty, "MouseButton1Actions");
        buttonOnePicker.SetBinding(Material.PickerField.SelectedItemProperty, "MouseButton1Selection");
        buttonOnePicker.SetBinding(Material.PickerField.SelectedValueChangedCommandProperty, "MouseButtonChangedCommand");
        buttonOnePicker.Style = (Style)FindResource("DropdownStyle");
        buttonOnePicker.HorizontalOptions = LayoutOptions.EndAndExpand;
        buttonOnePicker.WidthRequest = 200;
        buttonOneRow.Children.Add(buttonOnePicker);
        mouseButtonsLayout.Children.Add(buttonOneRow);

        var buttonTwoRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 30 };
        var buttonTwoLabel = new Label { Text = "Button Two", Style = (Style)FindResource("SubTitleStyle"), HorizontalOptions = LayoutOptions.Start };
        buttonTwoRow.Children.Add(buttonTwoLabel);
        var buttonTwoPicker = new Material.PickerField();
        buttonTwoPicker.SetBinding(Material.PickerField.ItemsSourceProperty, "MouseButton2Actions");
        buttonTwoPicker.SetBinding(Material.PickerField.SelectedItemProperty, "MouseButton2Selection");
        buttonTwoPicker.SetBinding(Material.PickerField.SelectedValueChangedCommandProperty, "MouseButtonChangedCommand");
        buttonTwoPicker.Style = (Style)FindResource("DropdownStyle");
        buttonTwoPicker.HorizontalOptions = LayoutOptions.EndAndExpand;
        buttonTwoPicker.WidthRequest = 200;
        buttonTwoRow.Children.Add(buttonTwoPicker);
        mouseButtonsLayout.Children.Add(buttonTwoRow);

        mouseGrid.Children.Add(mouseButtonsLayout);

        var mouseImage = new Image
        {
            Source = ImageSource.FromFile("hemouse.png"),
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HeightRequest = 500,
            WidthRequest = 500,
            Aspect = Aspect.AspectFit
        };
        Grid.SetColumn(mouseImage, 1);
        mouseGrid.Children.Add(mouseImage);

        mouseTab.Content = mouseGrid;
        tabView.Tabs.Add(mouseTab);

        // Break messages
        var breakMessagesTab = new Material.TabItem { Title = "Break messages", IsVisible = false };
        breakMessagesTab.Content = new BreakAdviceConfigurationView();
        tabView.Tabs.Add(breakMessagesTab);

        rootLayout.Children.Add(tabView);
        Content = rootLayout;
    }

    /// <summary>
    /// Checks the page's own resources before the application's, and returns null when neither has
    /// the key.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }
}
