using Avalonia.Controls;

namespace Talvono.Views.Explorer.TestSet;

/// <summary>
/// Interaction logic for TestSetRootNodeView.axaml
/// </summary>
public partial class TestSetRootNodeView : UserControl
{
    public TestSetRootNodeView()
    {
        // Loads the XAML, which expects a TestSetRootNode context supplying Title and SubTitle.
        InitializeComponent();
    }
}
