/*
 * Avalonia user control with no logic of its own; its content is declared entirely in XAML.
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
using Talvono.Views.Controls;

namespace Talvono.Views.Types;

public partial class DefaultNodeEditView : UserControl
{
    public DefaultNodeEditView()
    {
        // Builds the control tree from the paired markup at construction.
        InitializeComponent();
    }
}
