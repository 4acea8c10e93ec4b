/*
 * Avalonia user control whose constructor only builds its declared markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.FuncTest;

public partial class FuncTestRootNodeView : UserControl
{
    public FuncTestRootNodeView()
    {
        InitializeComponent();
    }
}
