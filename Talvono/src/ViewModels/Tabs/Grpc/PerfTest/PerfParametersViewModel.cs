/*
 * Holds the editable load settings of a perf test and keeps the load type and its three radio
 * flags in step. Picking a flag sets LoadType. Setting LoadType rewrites all three flags,
 * refreshes which fields may be edited, and publishes the chosen load type on the test's internal
 * hub so that listeners there can react. The numeric settings are plain notifying properties with
 * no range checks.
 */
using Talvono.Core.Cs;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;
using Talvono.Core.Infra.Actors;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfParametersViewModel : ViewModelBase
{
    readonly IHub _internalHub;
    int _virtualUsers;
    PerfLoadType _loadType;
    int _rampup;
    int _invokeIntervalMsec;
    int _testDurationSec;
    int _burstDurationSec;
    int _burstIntervalSec;
    bool _isIncrementalLoad;
    bool _isConstantLoad;
    bool _isBurstLoad;
    string _name = "";

    /// <summary>
    /// For the designer, on a hub of its own.
    /// </summary>
    public PerfParametersViewModel() : this(Hub.createHub())
    {
    }

    public PerfParametersViewModel(IHub internalHub)
    {
        // The hub is stored first because the LoadType assignment below already publishes on it.
        _internalHub = internalHub;
        Name = "My Perf test";
        // Defaults are constant load, 100 users, 1 s ramp-up, 100 ms between calls, a 300 s run,
        // and 10 s bursts every 15 s. The burst interval is derived from the burst length: 10 + 5
        // = 15.
        LoadType = PerfLoadType.Const;
        VirtualUsers = 100;
        RampupSec = 1;
        InvokeIntervalMsec = 100;
        TestDurationSec = 300;
        BurstDurationSec = 10;
        BurstIntervalSec = BurstDurationSec + 5;
    }

    public string Name
    {
        get => _name;
        set => this.RaiseAndSetIfChanged(ref _name, value);
    }

    public PerfLoadType LoadType
    {
        get => _loadType;
        set
        {
            this.RaiseAndSetIfChanged(ref _loadType, value);
            // Both CanEdit notifications are raised on every assignment because those values are
            // derived from the load type.
            this.RaisePropertyChanged(nameof(CanEditRampUp));
            this.RaisePropertyChanged(nameof(CanEditBurstDuration));
            // The flags are written through their fields, because going through their setters
            // would set LoadType again from inside this setter.
            if (_loadType is PerfLoadType.RampUpLinear)
            {
                _isIncrementalLoad = true;
                _isBurstLoad = false;
                _isConstantLoad = false;
            }

            if (_loadType is PerfLoadType.Burst)
            {
                _isIncrementalLoad = false;
                _isBurstLoad = true;
                _isConstantLoad = false;
            }

            if (_loadType is PerfLoadType.Const)
            {
                _isIncrementalLoad = false;
                _isBurstLoad = false;
                _isConstantLoad = true;
            }

            // A message is published on every assignment, whether or not the value changed, after
            // being passed through Hub.createReq.
            _internalHub.Publish(new PerfTestLoadTypeMessage
            {
                IsIncrementalLoadSelected = _isIncrementalLoad,
                IsBurstLoadSelected = _isBurstLoad,
                IsConstantLoadSelected = _isConstantLoad
            }.Then(Hub.createReq));
        }
    }

    public int VirtualUsers
    {
        get => _virtualUsers;
        set => this.RaiseAndSetIfChanged(ref _virtualUsers, value);
    }

    /// <summary>
    /// Only burst load unlocks the burst duration, while ramp-up is editable for both linear
    /// ramp-up and burst.
    /// </summary>
    public bool CanEditBurstDuration => LoadType is PerfLoadType.Burst;

    public bool CanEditRampUp => LoadType is PerfLoadType.RampUpLinear or PerfLoadType.Burst;

    public int RampupSec
    {
        get => _rampup;
        set => this.RaiseAndSetIfChanged(ref _rampup, value);
    }

    public int InvokeIntervalMsec
    {
        get => _invokeIntervalMsec;
        set => this.RaiseAndSetIfChanged(ref _invokeIntervalMsec, value);
    }

    public int TestDurationSec
    {
        get => _testDurationSec;
        set => this.RaiseAndSetIfChanged(ref _testDurationSec, value);
    }

    public int BurstDurationSec
    {
        get => _burstDurationSec;
        set => this.RaiseAndSetIfChanged(ref _burstDurationSec, value);
    }

    public int BurstIntervalSec
    {
        get => _burstIntervalSec;
        set => this.RaiseAndSetIfChanged(ref _burstIntervalSec, value);
    }

    public bool IsIncrementalLoad
    {
        get => _isIncrementalLoad;
        set
        {
            this.RaiseAndSetIfChanged(ref _isIncrementalLoad, value);
            // Only a true value switches the load type. Clearing a flag just stores false and
            // leaves LoadType to whichever flag is set to true.
            if (_isIncrementalLoad) LoadType = PerfLoadType.RampUpLinear;
        }
    }

    public bool IsConstantLoad
    {
        get => _isConstantLoad;
        set
        {
            this.RaiseAndSetIfChanged(ref _isConstantLoad, value);
            if (_isConstantLoad) LoadType = PerfLoadType.Const;
        }
    }

    public bool IsBurstLoad
    {
        get => _isBurstLoad;
        set
        {
            this.RaiseAndSetIfChanged(ref _isBurstLoad, value);
            if (_isBurstLoad) LoadType = PerfLoadType.Burst;
        }
    }
}
