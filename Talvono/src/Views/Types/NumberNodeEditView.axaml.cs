/*
 * Avalonia user control whose whole visual layout is declared in the paired XAML file.
 */
using Avalonia.Controls;
using Avalonia.Media;
using Talvono.ViewModels;

namespace Talvono.Views.Types;

public partial class NumberNodeEditView : UserControl
{
    public NumberNodeEditView()
    {
        InitializeComponent();
    }
}
