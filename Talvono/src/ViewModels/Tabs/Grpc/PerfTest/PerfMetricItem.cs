/*
 * Represents one metric tile: a title, a unit, a description and a rounded value whose text comes
 * from DisplayValue. The setter accepts only positive values, so a tile keeps its last good
 * reading until Reset zeroes it. Subclasses change only how the value is rendered, for the
 * minimum, raw counts and elapsed time.
 */
using System;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public class PerfMetricItem : ViewModelBase
{
    string _title;
    string _unit;
    string _description;
    double _value;

    public PerfMetricItem(string title, double value, string unit, string description)
    {
        _title = title;
        Value = value;
        _unit = unit;
        _description = description;
    }

    public string Title
    {
        get => _title;
        set => this.RaiseAndSetIfChanged(ref _title, value);
    }

    /// <summary>
    /// Zero or less renders as a placeholder; anything else shows as a whole number, so a stored
    /// 87.3 shows as 87.
    /// </summary>
    public virtual string DisplayValue => _value <= 0d ? "--" : $"{_value:F0}";

    public string Unit
    {
        get => _unit;
        set => this.RaiseAndSetIfChanged(ref _unit, value);
    }

    public string Description
    {
        get => _description;
        set => this.RaiseAndSetIfChanged(ref _description, value);
    }

    public double Value
    {
        get => _value;
        set
        {
            // Zero and negative inputs are ignored. Accepted values are rounded to one decimal, so
            // 87.34 becomes 87.3, and DisplayValue is raised along with them.
            if (value > 0d)
            {
                this.RaiseAndSetIfChanged(ref _value, Math.Round(value, 1));
                this.RaisePropertyChanged(nameof(DisplayValue));
            }
        }
    }

    /// <summary>
    /// Writes the field directly because the Value setter would refuse zero.
    /// </summary>
    public void Reset()
    {
        _value = 0d;
        this.RaisePropertyChanged(nameof(DisplayValue));
    }
}

public class PerfMetricItemMin(string title, double value, string unit, string description)
    : PerfMetricItem(title, value, unit, description)
{
    /// <summary>
    /// Start value for the minimum tile, so that the first real minimum replaces it; while it is
    /// held, the tile shows a placeholder.
    /// </summary>
    public const double SentinelMaxValue = 999999d;

    public override string DisplayValue
    {
        get
        {
            if (Value < 0d) return "--";
            if (Math.Abs(Value - SentinelMaxValue) == 0d) return "--";
            return $"{Value:F0}";
        }
    }
}

public class PerfMetricItemRawCount(string title, double value, string unit, string description)
    : PerfMetricItem(title, value, unit, description)
{
    public override string DisplayValue
    {
        get
        {
            if (Value < 0d) return "--";
            if (Value < 1000) return $"{Value:F0}";
            // Thousands show with two decimals and millions with four: 1500 shows as 1.50k and
            // 2500000 as 2.5000M.
            if (Value < 1000 * 1000) return $"{Value / 1000:F2}k";
            return $"{Value / 1000000:F4}M";
        }
    }
}

public class PerfMetricItemTimespan(string title, double value, string unit, string description)
    : PerfMetricItem(title, value, unit, description)
{
    public override string DisplayValue
    {
        get
        {
            if (Value == 0d) return "--";
            // Value holds ticks, so 90 seconds is 900000000 ticks and shows as 00:01:30.
            return TimeSpan.FromTicks((long)Value).ToString(@"hh\:mm\:ss");
        }
    }
}
