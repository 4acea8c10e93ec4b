using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.VisualTree;

namespace Talvono.Views.Controls;

/// <summary>
/// A border the user can drag with the left mouse button. Presses that a child handles (its
/// buttons) do not start a drag.
/// </summary>
public class MovableBorder : Border
{
    private readonly TranslateTransform _offset = new();
    private Point? _lastPosition;

    public MovableBorder()
    {
        RenderTransform = _offset;
    }

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);
        if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
        {
            return;
        }

        // Measured against the parent, which does not move with this border.
        _lastPosition = e.GetPosition(this.GetVisualParent());
        e.Pointer.Capture(this);
        e.Handled = true;
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);
        if (_lastPosition is not { } last)
        {
            return;
        }

        var position = e.GetPosition(this.GetVisualParent());
        _offset.X += position.X - last.X;
        _offset.Y += position.Y - last.Y;
        _lastPosition = position;
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);
        if (_lastPosition is null)
        {
            return;
        }

        _lastPosition = null;
        e.Pointer.Capture(null);
    }

    protected override void OnPointerCaptureLost(PointerCaptureLostEventArgs e)
    {
        base.OnPointerCaptureLost(e);
        _lastPosition = null;
    }
}
