/*
 * Avalonia user control whose code-behind only loads its markup layout.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Talvono.Views.Explorer.Client;

public partial class ClientRootNodeActionView : UserControl
{
    public ClientRootNodeActionView()
    {
        InitializeComponent();
    }
}
