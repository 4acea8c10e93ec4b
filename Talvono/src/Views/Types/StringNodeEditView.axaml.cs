/*
 * Avalonia user control whose constructor builds its layout from the paired XAML markup via
 * InitializeComponent.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types;

public partial class StringNodeEditView : UserControl
{
    public StringNodeEditView()
    {
        InitializeComponent();
    }
}
