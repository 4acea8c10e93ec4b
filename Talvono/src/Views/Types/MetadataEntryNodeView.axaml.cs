/*
 * Code-behind for an Avalonia user control; its constructor only loads the paired XAML markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Types;

namespace Talvono.Views.Types;

public partial class MetadataEntryNodeView : UserControl
{
    public MetadataEntryNodeView() => InitializeComponent();
}
