/*
 * Plots performance metrics as time series. Start subscribes the subclass's OnPerfResultsReceived
 * to AllMetrics on the given hub and clears the previous run's series. Stop disposes that
 * subscription. Subclasses turn each AllMetrics into ShowMetric calls. ShowMetric creates one line
 * series per metric name the first time the name appears, then only appends points to it. The
 * series are colored from the FluentDesign palette.
 */
using System.Collections.ObjectModel;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Drawing;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using LiveChartsCore.SkiaSharpView.VisualElements;
using LiveChartsCore.Themes;
using SkiaSharp;
using Talvono.Core;
using Talvono.Core.Infra.Actors.Hub;
using Talvono.Core.PerfMetrics;

namespace Talvono.ViewModels.Tabs.Grpc.PerfTest;

public abstract class BaseTimeChartViewModel : ViewModelBase
{
    private readonly LvcColor[] _colors;
    /// <summary>
    /// Keyed by metric name. Each value is the Values collection of that name's series, so adding a
    /// point here updates the chart directly.
    /// </summary>
    private readonly Dictionary<string, ObservableCollection<TimeSpanPoint>> _seriesValues;
    private int _currentColor;
    private IDisposable? _perfSubscription;

    protected abstract void OnPerfResultsReceived(AllMetrics mc);

    protected BaseTimeChartViewModel(string chartTitle, string yAxesName)
    {
        _colors = ColorPalletes.FluentDesign;
        _seriesValues = new Dictionary<string, ObservableCollection<TimeSpanPoint>>();
        // The first series created takes palette index 3, the next 4, and so on, wrapping modulo
        // the palette length. The counter is never reset, so colors keep advancing across runs.
        _currentColor = 3;

        XAxes =
        [
            new TimeSpanAxis(TimeSpan.FromSeconds(1), ts => ts.ToString(@"hh\:mm\:ss"))
            {
                NamePaint = new SolidColorPaint(SKColors.SlateGray),
                NameTextSize = 16,
                TextSize = 14,
                LabelsPaint = new SolidColorPaint(SKColors.SlateGray),
                SeparatorsPaint = new SolidColorPaint(SKColors.DimGray)
                {
                    StrokeThickness = 0.5f,
                    PathEffect = new DashEffect([3, 3])
                }
            }
        ];

        Title = new LabelVisual
        {
            Text = chartTitle,
            TextSize = 18,
            Padding = new Padding(8),
            Paint = new SolidColorPaint(SKColors.SlateGray)
        };


        Series = new ObservableCollection<ISeries>();
        // Uses the same object as UnaryChartViewModel.Sync, so both charts share one
        // synchronization object for updates.
        Sync = UnaryChartViewModel.Sync;

        LegendTextPaint = new SolidColorPaint { Color = SKColors.LightSlateGray };
        LegendBackgroundPaint = new SolidColorPaint(SKColors.Transparent);
        YAxes =
        [
            new Axis
            {
                // Anchors the y axis at zero, so small values are not stretched to fill the plot.
                MinLimit = 0,
                Name = yAxesName,
                NamePaint = new SolidColorPaint(SKColors.SlateGray),
                NameTextSize = 16,
                TextSize = 14,
                LabelsPaint = new SolidColorPaint(SKColors.SlateGray),
                SeparatorsPaint = new SolidColorPaint(SKColors.DimGray)
                {
                    StrokeThickness = 0.5f,
                    PathEffect = new DashEffect([3, 3])
                }
            }
        ];
    }

    public Axis[] XAxes { get; }

    public LabelVisual Title { get; }
    public ObservableCollection<ISeries> Series { get; }
    public object Sync { get; }
    public SolidColorPaint LegendTextPaint { get; }
    public SolidColorPaint LegendBackgroundPaint { get; }

    public Axis[] YAxes { get; }


    public void Start(IHub hub)
    {
        // Clearing both the lookup and Series together keeps them in step. A metric name from an
        // earlier run then gets a new series instead of appending to a removed one.
        _perfSubscription = hub.Subscribe<AllMetrics>(OnPerfResultsReceived);
        _seriesValues.Clear();
        Series.Clear();
    }

    public void Stop()
    {
        // Repeated calls do nothing after the first, because the field is nulled.
        _perfSubscription?.Dispose();
        _perfSubscription = null;
    }

    protected void ShowMetric(Metric m, TimeSpan elapsed)
    {
        // A name not seen since the last Start gets a new series. Otherwise the sample is appended
        // to the existing points.
        if (!_seriesValues.TryGetValue(m.Name, out var points))
        {
            var vs = new ObservableCollection<TimeSpanPoint>(); //all points from the start

            var newSeries = new LineSeries<TimeSpanPoint>
            {
                Values = vs,
                Name = m.Name,
                EnableNullSplitting = false
            };

            // The first sample is added here because the else branch only runs for names that
            // already have a series.
            vs.Add(new TimeSpanPoint(elapsed, m.Value));
            Series.Add(newSeries);
            _seriesValues[m.Name] = vs;

            // Strokes use alpha 100 and the fill uses alpha 50, so overlapping series stay
            // visible. For example, the third new series uses index (5 % palette length).
            var currentColor = _currentColor++ % _colors.Length;
            var color = _colors[currentColor];
            newSeries.Stroke = new SolidColorPaint(new SKColor(color.R, color.G, color.B, 100));
            newSeries.GeometryStroke = new SolidColorPaint(new SKColor(color.R, color.G, color.B, 100));
            newSeries.GeometrySize = 5;
            newSeries.Fill = new SolidColorPaint(new SKColor(color.R, color.G, color.B, 50));
        }
        else
        {
            points.Add(new TimeSpanPoint(elapsed, m.Value));
        }
    }

    private void RemoveOutliers()
    {
        foreach (var v in _seriesValues.Values)
        {
            var f = Core.Utils.isOutlier(v.Select(t => t.Value!.Value).ToArray());

            for (int i = 0; i < v.Count; i++)
            {
                var point = v[i];

                if (f.Invoke(point.Value!.Value))
                {
                    Io.Log.Info($"Removed outlier: X={point.TimeSpan}, Y={point.Value}");

                    v.Remove(point);
                    i--; // Adjust index to account for removed item
                }
            }
        }
    }
}
