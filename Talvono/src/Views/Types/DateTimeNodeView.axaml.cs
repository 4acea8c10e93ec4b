/*
 * Avalonia user control whose whole layout comes from its paired XAML markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Talvono.ViewModels;
using Talvono.Views.Controls;

namespace Talvono.Views.Types;

public partial class DateTimeNodeView : UserControl
{
    public DateTimeNodeView()
    {
        // Loads the XAML-defined content; named elements are unusable before this call.
        InitializeComponent();
    }
}
