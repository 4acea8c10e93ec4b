/*
 * Avalonia user control code-behind whose constructor just loads its paired XAML markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Types;

public partial class MetadataNodeEditView : UserControl
{
    public MetadataNodeEditView() => InitializeComponent();
}
