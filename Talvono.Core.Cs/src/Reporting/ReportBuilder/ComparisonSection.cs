/*
 * Adds a sub-header with the difference count and an Expected/Actual table of preformatted text,
 * with one row per pair. ExpectedActualPairs must be set before Build.
 */
using System;

namespace Talvono.Core.Cs.Reporting.ReportBuilder;

using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class ComparisonSection : IReportSection {
    public List<Pair> ExpectedActualPairs { get; set; }

    public string Header { get; set; } = "Comparison";

    public void Build(ITestCaseReportBuilder builder) {
        // The shared builder is passed to each cell so the cell items write into the report.
        var sb = builder.GetBuilder();

        builder.AddSubHeader(BuildHeader());
        var table = builder.AddTable();
        table.AddColumn("Expected");
        table.AddColumn("Actual");

        foreach (var p in ExpectedActualPairs)
            table.AddRow(builder.ItemFactory.CreatePreformattedText(p.Expected, sb),
                builder.ItemFactory.CreatePreformattedText(p.Actual, sb));
    }

    /// <summary>
    /// The singular form is used only for one pair: 0 gives "Comparison (0 differences)", 1 gives
    /// "Comparison (1 difference)" and 3 gives "Comparison (3 differences)".
    /// </summary>
    private string BuildHeader() {
        if (ExpectedActualPairs.Count == 0)
            return Header + " (0 differences)";

        if (ExpectedActualPairs.Count == 1)
            return Header + " (1 difference)";

        return $"{Header} ({ExpectedActualPairs.Count} differences)";
    }

    public class Pair {
        public string Actual { get; set; }
        public string Expected { get; set; }
    }
}
