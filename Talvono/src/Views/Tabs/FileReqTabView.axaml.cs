/*
 * Code-behind that builds this control from its XAML by calling InitializeComponent on
 * construction.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Tabs;

public partial class FileReqTabView : UserControl
{
    public FileReqTabView()
    {
        this.InitializeComponent();
    }
}
