/*
 * A confirmation overlay with a title, a message and an optional icon; the action passed in runs
 * only on Okay.
 */
using Avalonia.Media;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;

namespace Talvono.ViewModels.Overlay;

/// <summary>
/// Asks the user to confirm; Okay runs onOkay and closes the overlay, Cancel only closes it.
/// </summary>
public class OkayCancelOverlayViewModel : ViewModelBase, IOverlayViewModel
{
    private readonly Action _onOkay;

    public OkayCancelOverlayViewModel(string title, string message, Geometry? icon, Action onOkay)
    {
        Title = title;
        Message = message;
        Icon = icon;
        _onOkay = onOkay;
        OkayCommand = CreateCommand(OnOkay);
        CancelCommand = CreateCommand(Close);
    }

    public string Title { get; }

    public string Message { get; }

    public Geometry? Icon { get; }

    public ICommand OkayCommand { get; }

    public ICommand CancelCommand { get; }

    private void OnOkay()
    {
        // The action runs first; if it throws, Close is not reached and the overlay stays open.
        _onOkay();
        Close();
    }

    private void Close()
    {
        GlobalHub.publish(new CloseOverlayMessage(this));
        Dispose();
    }
}
