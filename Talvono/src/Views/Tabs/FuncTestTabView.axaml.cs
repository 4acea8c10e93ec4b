/*
 * Code-behind whose constructor does nothing but load the matching XAML layout through
 * InitializeComponent.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Talvono.Views.Controls;

namespace Talvono.Views.Tabs;

public partial class FuncTestTabView : UserControl
{
    public FuncTestTabView()
    {
        this.InitializeComponent();
    }
}
