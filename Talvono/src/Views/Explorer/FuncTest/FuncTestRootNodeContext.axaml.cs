/*
 * Avalonia user control whose constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.FuncTest;

public partial class FuncTestRootNodeContext : UserControl
{
    public FuncTestRootNodeContext()
    {
        InitializeComponent();
    }
}
