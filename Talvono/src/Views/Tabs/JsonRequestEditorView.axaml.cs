/*
 * Code-behind whose constructor builds the control's visual tree from its XAML via
 * InitializeComponent.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs;

public partial class JsonRequestEditorView : UserControl
{
    public JsonRequestEditorView()
    {
        this.InitializeComponent();
    }
}
