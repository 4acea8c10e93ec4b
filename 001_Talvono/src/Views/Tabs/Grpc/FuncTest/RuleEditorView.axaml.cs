using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class RuleEditorView : UserControl
{
    public RuleEditorView()
    {
        // Loads the AXAML layout, whose bindings expect a RuleEditorViewModel DataContext.
        InitializeComponent();
    }
}
