/*
 * Avalonia user control whose content is defined in its paired XAML.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class ValidationsView : UserControl
{
    public ValidationsView()
    {
        // Loads that XAML content into this control.
        InitializeComponent();
    }
}
