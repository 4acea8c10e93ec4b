using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;

namespace Talvono.Utils;

/// <summary>
/// <c>CloseOnClick="True"</c> on a button closes the flyout it sits in once it is clicked: the
/// flyout given by <c>Flyout</c>, or else the nearest popup around the button (a button's flyout,
/// a context flyout, also inside a data template). It works with or without a command.
/// </summary>
public static class CloseFlyoutBehavior
{
    public static readonly AttachedProperty<bool> CloseOnClickProperty =
        AvaloniaProperty.RegisterAttached<Button, bool>("CloseOnClick", typeof(CloseFlyoutBehavior));

    public static readonly AttachedProperty<FlyoutBase?> FlyoutProperty =
        AvaloniaProperty.RegisterAttached<Button, FlyoutBase?>("Flyout", typeof(CloseFlyoutBehavior));

    static CloseFlyoutBehavior()
    {
        CloseOnClickProperty.Changed.AddClassHandler<Button>(OnCloseOnClickChanged);
    }

    public static bool GetCloseOnClick(Button button) => button.GetValue(CloseOnClickProperty);

    public static void SetCloseOnClick(Button button, bool value) => button.SetValue(CloseOnClickProperty, value);

    public static FlyoutBase? GetFlyout(Button button) => button.GetValue(FlyoutProperty);

    public static void SetFlyout(Button button, FlyoutBase? value) => button.SetValue(FlyoutProperty, value);

    private static void OnCloseOnClickChanged(Button button, AvaloniaPropertyChangedEventArgs e)
    {
        button.Click -= OnClick;
        if (e.NewValue is true)
        {
            button.Click += OnClick;
        }
    }

    private static void OnClick(object? sender, RoutedEventArgs e)
    {
        if (sender is Button button)
        {
            // Closed after the click has finished, so its command still runs with the button's
            // data context in place.
            Dispatcher.UIThread.Post(() => Close(button));
        }
    }

    private static void Close(Button button)
    {
        if (GetFlyout(button) is { } flyout)
        {
            flyout.Hide();
            return;
        }

        button.FindLogicalAncestorOfType<Popup>()?.Close();
    }
}
