using Avalonia.Controls;
using Avalonia.Media;
using Talvono.ViewModels;

namespace Talvono.Views.Types;

public partial class NumberNodeView : UserControl
{
    public NumberNodeView()
    {
        // Loads the XAML-declared children into this control when it is constructed.
        InitializeComponent();
    }
}
