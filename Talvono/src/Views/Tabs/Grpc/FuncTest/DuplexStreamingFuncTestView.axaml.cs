/*
 * Avalonia user control whose constructor just loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest
{
    public partial class DuplexStreamingFuncTestView : UserControl
    {
        public DuplexStreamingFuncTestView()
        {
            InitializeComponent();
        }
    }
}
