/*
 * Code-behind for the root node action view that only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.FuncTest;

public partial class FuncTestRootNodeActionView : UserControl
{
    public FuncTestRootNodeActionView()
    {
        InitializeComponent();
    }
}
