/*
 * Avalonia user control whose constructor only loads its paired XAML layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.Client;

public partial class ClientRootNodeView : UserControl
{
    public ClientRootNodeView()
    {
        InitializeComponent();
    }    
}
