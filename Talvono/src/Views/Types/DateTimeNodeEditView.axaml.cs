/*
 * Avalonia code-behind whose constructor just loads the control's layout from its paired markup
 * file.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Talvono.Views.Types;

public partial class DateTimeNodeEditView : UserControl
{
    public DateTimeNodeEditView()
    {
        InitializeComponent();
    }
}
