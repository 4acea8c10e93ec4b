/*
 * Code-behind whose constructor loads the control's paired XAML markup through
 * InitializeComponent.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs;

public partial class DiffTabView : UserControl
{
    public DiffTabView()
    {
        this.InitializeComponent();
    }

}
