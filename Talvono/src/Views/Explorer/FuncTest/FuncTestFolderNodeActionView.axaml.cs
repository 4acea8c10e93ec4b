/*
 * Avalonia user control whose constructor only loads its markup-defined content.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.FuncTest;

public partial class FuncTestFolderNodeActionView : UserControl
{
    public FuncTestFolderNodeActionView()
    {
        InitializeComponent();
    }
}
