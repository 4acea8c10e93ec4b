using Avalonia.Controls;

namespace Talvono.Views.Explorer.TestSet;

/// <summary>
/// Interaction logic for TestSetRootNodeContext.axaml
/// </summary>
public partial class TestSetRootNodeContext : UserControl
{
    public TestSetRootNodeContext()
    {
        // Loads the XAML, whose buttons run TestSetRootNode commands and close the flyout.
        InitializeComponent();
    }
}
