/*
 * Code-behind for an Avalonia control; the constructor only loads its markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class ActualResponseView : UserControl
{
    public ActualResponseView()
    {
        InitializeComponent();
    }
}
