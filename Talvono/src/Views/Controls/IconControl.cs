using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Talvono.Views.Controls;

/// <summary>
/// Draws an icon geometry (the <c>Icon.*</c> resources) filled and scaled to fit the control,
/// 16x16 unless a size is set.
/// </summary>
public class IconControl : Control
{
    public static readonly StyledProperty<Geometry?> IconProperty =
        AvaloniaProperty.Register<IconControl, Geometry?>(nameof(Icon));

    static IconControl()
    {
        AffectsRender<IconControl>(IconProperty);
        WidthProperty.OverrideDefaultValue<IconControl>(16);
        HeightProperty.OverrideDefaultValue<IconControl>(16);
    }

    public Geometry? Icon
    {
        get => GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public override void Render(DrawingContext context)
    {
        var icon = Icon;
        if (icon is null)
        {
            return;
        }

        var iconBounds = icon.Bounds;
        if (iconBounds.Width <= 0 || iconBounds.Height <= 0)
        {
            return;
        }

        var scale = Math.Min(Bounds.Width / iconBounds.Width, Bounds.Height / iconBounds.Height);
        var transform = Matrix.CreateTranslation(-iconBounds.X, -iconBounds.Y) * Matrix.CreateScale(scale, scale);
        using (context.PushTransform(transform))
        {
            context.DrawGeometry(Brushes.WhiteSmoke, null, icon);
        }
    }
}
