/*
 * Avalonia user control whose constructor builds its content from the paired markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class DetailsView : UserControl
{
    public DetailsView()
    {
        this.InitializeComponent();
    }
}
