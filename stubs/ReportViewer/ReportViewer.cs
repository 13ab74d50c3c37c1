// Stand-in for Microsoft's ReportViewer control (Microsoft.Reporting.WinForms, not served): a plain control that
// shows its data sources instead of rendering a report definition. RefreshReport lays out one grid per data source,
// captioned with the source's name, with a row per item and a column per property. The report definition named
// by LocalReport.ReportEmbeddedResource (.rdlc) is not read: it sets no layout here.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>A named data source of a report: a list, a BindingSource or anything a DataGridView binds to.</summary>
    public class ReportDataSource
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public ReportDataSource()
        {
        }

        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    /// <summary>The report processed on the client: its data sources and the name of its definition.</summary>
    public class LocalReport
    {
        private readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();

        public ReportDataSourceCollection DataSources
        {
            get { return dataSources; }
        }

        /// <summary>Kept, not loaded (see the top of this file).</summary>
        public string ReportEmbeddedResource { get; set; }
    }

    public class ReportViewer : UserControl
    {
        private readonly LocalReport localReport = new LocalReport();
        private readonly TableLayoutPanel layout = new TableLayoutPanel();

        public ReportViewer()
        {
            layout.Dock = DockStyle.Fill;
            layout.ColumnCount = 1;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            Controls.Add(layout);
        }

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        /// <summary>Shows the data sources as they are now: one captioned, read-only grid each, sharing the height.</summary>
        public void RefreshReport()
        {
            layout.SuspendLayout();
            layout.Controls.Clear();
            layout.RowStyles.Clear();
            layout.RowCount = localReport.DataSources.Count;
            for (int i = 0; i < localReport.DataSources.Count; i++)
            {
                ReportDataSource source = localReport.DataSources[i];
                DataGridView grid = new DataGridView();
                grid.Dock = DockStyle.Fill;
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                grid.AllowUserToDeleteRows = false;
                grid.RowHeadersVisible = false;
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                grid.DataSource = source.Value;

                GroupBox box = new GroupBox();
                box.Text = source.Name;
                box.Dock = DockStyle.Fill;
                box.Controls.Add(grid);

                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / localReport.DataSources.Count));
                layout.Controls.Add(box, 0, i);
            }
            layout.ResumeLayout();
        }
    }
}
