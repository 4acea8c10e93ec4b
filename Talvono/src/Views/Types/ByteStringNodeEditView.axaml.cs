/*
 * Handles key presses from the Base64 text box, calling CreateFromBase64String on the bound
 * ByteStringNode when Enter is pressed.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Talvono.ViewModels.Types;

namespace Talvono.Views.Types;

public partial class ByteStringNodeEditView : UserControl
{
    public ByteStringNodeEditView()
    {
        InitializeComponent();
    }

    private void OnKeyDownBase64TextBox(object? sender, KeyEventArgs e)
    {
        // The cast runs on every key, so a null or differently typed DataContext throws.
        var node = (ByteStringNode)DataContext!;
        if (e.Key == Key.Enter)
        {
            node.CreateFromBase64String();
        }
    }
}
