/*
 * Code-behind for an Avalonia user control that adds no behavior beyond loading its
 * markup-declared layout.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Markup.Xaml;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Platform;
using UserControl = Avalonia.Controls.UserControl;

namespace Talvono.Views.Explorer;

public partial class FileReqNodeActionView : UserControl
{
    public FileReqNodeActionView()
    {
        // Builds the controls declared in the paired markup, so named elements only exist after
        // this call.
        InitializeComponent();
    }
}
