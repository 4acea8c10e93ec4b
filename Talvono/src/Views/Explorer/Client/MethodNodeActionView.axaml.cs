/*
 * Avalonia user control whose constructor only builds its UI from paired XAML.
 */
using Avalonia.Controls;

namespace Talvono.Views.Explorer.Client;

public partial class MethodNodeActionView : UserControl
{
    public MethodNodeActionView()
    {
        InitializeComponent();
    }
}
