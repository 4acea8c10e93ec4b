/*
 * Avalonia user control whose visual content comes from its paired XAML markup.
 */
using Avalonia.Controls;

// ReSharper disable once CheckNamespace
namespace Talvono.Views.Types;

public partial class DefaultNodeView: UserControl {
    public DefaultNodeView() {
        // Builds the control's content from that markup when constructed.
        InitializeComponent(true);
    }
}
