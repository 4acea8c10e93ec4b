using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Tabs.Grpc.FuncTest;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class RuleEditorView : UserControl
{
    public RuleEditorView()
    {
        // Loads the AXAML layout, whose bindings expect a RuleEditorViewModel DataContext.
        InitializeComponent();
        // The expected response may have changed since the rule was last tried on it.
        AttachedToVisualTree += (_, _) => (DataContext as RuleEditorViewModel)?.Test();
    }
}
