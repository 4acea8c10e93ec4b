/*
 * Avalonia user control whose layout comes wholly from its paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Types;

public partial class BoolNodeView : UserControl
{
    public BoolNodeView()
    {
        // Builds the markup-defined children; skipping it leaves the control blank.
        InitializeComponent();
    }
}
