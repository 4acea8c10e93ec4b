using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.AppTypes;
using Talvono.Core.Licensing;
using Talvono.Grpc;
using Talvono.Messages;

namespace Talvono.Features;

public class StartupFeature
{
    /// <summary>
    /// Initialise all dependencies
    /// </summary>
    public void Init()
    {
        Startup.init();
        LiveCharts.Configure(config =>
            config
                .AddDarkTheme()
        );
    }

    /// <summary>
    ///  Load the data from app configuration/file
    /// </summary>
    /// <param name="io"></param>
    public Root Load(IOs io)
    {
        App.init(io);
        var cfg = App.loadRoot(io);
        // Assumes at least one package holding at least one project; First throws on an empty
        // list.
        var proj = cfg.Packages.First().Projects.First();
        var monitor = new MonitorChangesFeature(io);
        monitor.Run(proj);

        return cfg;
    }
    
    /// <summary>
    /// EntryPoint for app license checks
    /// Register if not already registered
    /// Validate the app license
    /// UI Request to trigger the "update license" dialog
    /// </summary>
    /// <param name="license"></param>
    public async Task TryRegister(License license)
    {
        if (license.MustRegister)
        {
          await AppLicense.registerOnline();
        }
        // Validation is not awaited, so TryRegister returns once any registration finishes and the
        // result arrives later through GlobalHub.
        _ = AppLicense.validateOnline()
            .ContinueWith(t =>
            {
                // A faulted validation is reported as an invalid licence carrying the exception
                // message.
                if (t.Exception != null)
                {
                    var licenseFile = AppLicense.getLicenseFile();
                    GlobalHub.publish(new LicenseUpdatedMessage(
                        License.Invalid(licenseFile,new InvalidLicenseException(t.Exception.Message)),
                        licenseFile));
                    return;
                }

                // Result is read only after the fault check, since reading it on a faulted task
                // would rethrow.
                var (isValid, msg) = t.Result;
                // A valid licence publishes nothing.
                if (isValid) return;

                var licFile = AppLicense.getLicenseFile();
                GlobalHub.publish(new LicenseUpdatedMessage(
                    License.Invalid(licFile,new InvalidLicenseException(msg)),
                    licFile));
            });
    }
}
