/*
 * Avalonia user control whose constructor only loads its paired XAML layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.TestSet;

public partial class TestSetFolderNodeActionView : UserControl
{
    public TestSetFolderNodeActionView()
    {
        InitializeComponent();
    }
}
