/*
 * Avalonia user control whose contents are defined entirely in its paired XAML.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Types;

public partial class BoolNodeEditView : UserControl
{
    public BoolNodeEditView()
    {
        // Loads that XAML; without this call the control renders empty.
        InitializeComponent();
    }
}
