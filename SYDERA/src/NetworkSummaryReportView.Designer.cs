namespace SYDERA
{
    partial class NetworkSummaryReportView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkSummaryReportView));
            this.networkSummaryListDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.networkSummaryHeaderDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.networkSummaryReportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.networkSummaryListDataSetBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkSummaryHeaderDataSetBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // networkSummaryReportViewer
            // 
            this.networkSummaryReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            reportDataSource1.Name = "NetworkSummaryListDataset";
            reportDataSource1.Value = this.networkSummaryListDataSetBindingSource;
            reportDataSource2.Name = "NetworkSummaryHeaderDataset";
            reportDataSource2.Value = this.networkSummaryHeaderDataSetBindingSource;
            this.networkSummaryReportViewer.LocalReport.DataSources.Add(reportDataSource1);
            this.networkSummaryReportViewer.LocalReport.DataSources.Add(reportDataSource2);
            this.networkSummaryReportViewer.LocalReport.ReportEmbeddedResource = "SyncService.GUI.ReportDefinition.NetworkSummaryReport.rdlc";
            this.networkSummaryReportViewer.Location = new System.Drawing.Point(0, 0);
            this.networkSummaryReportViewer.Name = "networkSummaryReportViewer";
            this.networkSummaryReportViewer.Size = new System.Drawing.Size(642, 416);
            this.networkSummaryReportViewer.TabIndex = 0;
            // 
            // NetworkSummaryReportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 416);
            this.Controls.Add(this.networkSummaryReportViewer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(650, 450);
            this.Name = "NetworkSummaryReportView";
            this.Load += new System.EventHandler(this.NetworkSummaryReportView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.networkSummaryListDataSetBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkSummaryHeaderDataSetBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        internal Microsoft.Reporting.WinForms.ReportViewer networkSummaryReportViewer;
        private System.Windows.Forms.BindingSource networkSummaryListDataSetBindingSource;
        private System.Windows.Forms.BindingSource networkSummaryHeaderDataSetBindingSource;
    }
}
