/*
 * Avalonia view that asks its bound ByteArrayNode to rebuild itself from the Base64 text box when
 * Enter is pressed.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Talvono.ViewModels.Types;

namespace Talvono.Views.Types;

public partial class ByteArrayNodeEditView : UserControl
{
    public ByteArrayNodeEditView()
    {
        this.InitializeComponent();
    }
    
    private void OnKeyDownBase64TextBox(object sender,KeyEventArgs e)
    {
        // The cast requires DataContext to be a ByteArrayNode; any other object throws
        // InvalidCastException on every key press.
        var viewModel = (ByteArrayNode)DataContext!;
        if (e.Key == Key.Enter)
        {
            viewModel.CreateFromBase64String();
        }
    }
}
