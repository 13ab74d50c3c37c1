namespace SYDERA
{
    partial class NetworkDetailsReportSFView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkDetailsReportSFView));
            this.networkDetailsMemberListDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.networkDetailsHeaderDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.networkDetailsReportSFViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsMemberListDataSetBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsHeaderDataSetBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // networkDetailsReportSFViewer
            // 
            this.networkDetailsReportSFViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            reportDataSource1.Name = "NetworkDetailsMemberListDataset";
            reportDataSource1.Value = this.networkDetailsMemberListDataSetBindingSource;
            reportDataSource2.Name = "NetworkDetailsHeaderDataset";
            reportDataSource2.Value = this.networkDetailsHeaderDataSetBindingSource;
            this.networkDetailsReportSFViewer.LocalReport.DataSources.Add(reportDataSource1);
            this.networkDetailsReportSFViewer.LocalReport.DataSources.Add(reportDataSource2);
            this.networkDetailsReportSFViewer.LocalReport.ReportEmbeddedResource = "SyncService.GUI.ReportDefinition.NetworkDetailsReportSF.rdlc";
            this.networkDetailsReportSFViewer.Location = new System.Drawing.Point(0, 0);
            this.networkDetailsReportSFViewer.Name = "networkDetailsReportSFViewer";
            this.networkDetailsReportSFViewer.Size = new System.Drawing.Size(642, 416);
            this.networkDetailsReportSFViewer.TabIndex = 0;
            // 
            // NetworkDetailsReportSFView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 416);
            this.Controls.Add(this.networkDetailsReportSFViewer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(650, 450);
            this.Name = "NetworkDetailsReportSFView";
            this.Load += new System.EventHandler(this.NetworkDetailsReportSFView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsMemberListDataSetBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsHeaderDataSetBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        internal Microsoft.Reporting.WinForms.ReportViewer networkDetailsReportSFViewer;
        private System.Windows.Forms.BindingSource networkDetailsMemberListDataSetBindingSource;
        private System.Windows.Forms.BindingSource networkDetailsHeaderDataSetBindingSource;

    }
}
