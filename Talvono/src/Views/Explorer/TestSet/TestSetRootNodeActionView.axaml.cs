/*
 * Code-behind that only loads this action view's markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.TestSet;

public partial class TestSetRootNodeActionView : UserControl
{
    public TestSetRootNodeActionView()
    {
        InitializeComponent();
    }
}
