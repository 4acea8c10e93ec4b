/*
 * Shows the current invalid license and lets the user either cancel or load a license file from
 * disk. A chosen file is passed to AppLicense.tryUpdate. A failure that carries an error message
 * is logged, and a success is handed to StartupFeature for registration. The overlay then closes
 * whether or not a file was loaded.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Interactivity;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Licensing;
using Talvono.Features;
using Talvono.Messages;
using Talvono.Utils;

namespace Talvono.ViewModels.Overlay;

public class InvalidLicenseOverlayViewModel : ViewModelBase, IOverlayViewModel
{
    public string Title { get; set; } = "Your license is invalid";
    

    public InvalidLicenseOverlayViewModel(LicenseUpdatedMessage updatedMessage)
    {
        CancelCommand = CreateCommand(Close);
        LoadLicenseCommand = CreateCommand(OnLoadLicense);
        LicenseInfo = new LicenseViewModel(updatedMessage.NewLicense);
    }

    private async Task OnLoadLicense()
    {
        (bool selected, var files) = await DialogUtils.OpenFile("Open license file", "Talvono (*.lic)", new[] { "*" + Ext.licExt }, false);
        // Proceeds only when the dialog returned exactly one file; a cancelled dialog skips
        // straight to closing.
        if (selected && files.Length == 1)
        {
            var (success,license) = AppLicense.tryUpdate(files[0]);
            // A failure with an empty error message is not logged.
            if (!success && !string.IsNullOrEmpty(license.Error))
            {
                Io.Log.Error(license.Error);
            }

            // A loaded licence is registered if it must be, then validated online.
            if (success)
            {
                await new StartupFeature().TryRegister(license);
            }
        }
        
        // Reached on every path, so the overlay closes whether the file was chosen, rejected or
        // accepted.
        Close();
    }

    public ICommand LoadLicenseCommand { get; set; }
    public ICommand CancelCommand { get; set; }

    public void Close()
    {
        // Only publishes the close request; nothing is disposed here.
        GlobalHub.publish(new CloseOverlayMessage(this));
    }
}
