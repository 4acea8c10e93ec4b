/*
 * Adds a rules sub-header with the failed count, then a table with one row per result showing the
 * name, status dot, description and evaluated target.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talvono.Core.Cs.Reporting.ReportBuilder;

public class RuleSection : IReportSection {
    public List<RuleResult> RuleResults { get; set; }

    public string Header { get; set; } = "Rules Execution Results";

    public void Build(ITestCaseReportBuilder builder) {
        // Ignored results, which never set IsPass, are not counted as failed.
        var failedCount = RuleResults.Count(r => r.IsFail);
        var sb = builder.GetBuilder();
        builder.AddSubHeader($"{Header} ({failedCount} failed)");
        var table = builder.AddTable();
        table.AddColumn("Name");
        table.AddColumn("Status");
        table.AddColumn("Description");
        table.AddColumn("Evaluated Against");
        // Active rules come first, then failing before passing because false sorts before true,
        // then by name.
        foreach (var r in RuleResults.OrderByDescending(r => r.Rule.IsActive)
                     .ThenBy(r => r.IsPass)
                     .ThenBy(r => r.Rule.Name)) {
            var dot = "<span class=\"graydot\"></span>";
            // Inactive rules always get the gray dot. The dot markup goes in as raw HTML so its
            // span is not encoded.
            if (r.Rule.IsActive)
                dot = r.IsPass ? "<span class=\"greendot\"></span>" : "<span class=\"reddot\"></span>";


            table.AddRow(builder.ItemFactory.CreateString(r.Rule.Name, sb), builder.ItemFactory.CreateRaw(dot, sb),
                builder.ItemFactory.CreateString(r.Rule.Description, sb),
                builder.ItemFactory.CreatePreformattedText(r.Target, sb));
        }
    }

    public class RuleResult {
        /// <summary>
        /// A result fails only when it is neither passed nor ignored.
        /// </summary>
        public bool IsFail => !IsPass && !IsIgnored;

        public bool IsIgnored { get; set; }
        public bool IsPass { get; set; }
        public IReportValidationRule Rule { get; set; }
        public string Target { get; set; }
    }
}
