/*
 * Avalonia control code-behind; constructing it loads the layout declared in its paired markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest
{
    public partial class AddValidationRuleView : UserControl
    {
        public AddValidationRuleView()
        {
            InitializeComponent();
        }
    }
}
