namespace SYDERA
{
    partial class NetworkDetailsReportOLView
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
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource3 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkDetailsReportOLView));
            this.networkDetailsOLFolderListDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.networkDetailsMemberListDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.networkDetailsHeaderDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.networkDetailsReportOLViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsOLFolderListDataSetBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsMemberListDataSetBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsHeaderDataSetBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // networkDetailsReportOLViewer
            // 
            this.networkDetailsReportOLViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            reportDataSource1.Name = "NetworkDetailsOLFolderDataset";
            reportDataSource1.Value = this.networkDetailsOLFolderListDataSetBindingSource;
            reportDataSource2.Name = "NetworkDetailsMemberListDataset";
            reportDataSource2.Value = this.networkDetailsMemberListDataSetBindingSource;
            reportDataSource3.Name = "NetworkDetailsHeaderDataset";
            reportDataSource3.Value = this.networkDetailsHeaderDataSetBindingSource;
            this.networkDetailsReportOLViewer.LocalReport.DataSources.Add(reportDataSource1);
            this.networkDetailsReportOLViewer.LocalReport.DataSources.Add(reportDataSource2);
            this.networkDetailsReportOLViewer.LocalReport.DataSources.Add(reportDataSource3);
            this.networkDetailsReportOLViewer.LocalReport.ReportEmbeddedResource = "SyncService.GUI.ReportDefinition.NetworkDetailsReportOL.rdlc";
            this.networkDetailsReportOLViewer.Location = new System.Drawing.Point(0, 0);
            this.networkDetailsReportOLViewer.Name = "networkDetailsReportOLViewer";
            this.networkDetailsReportOLViewer.Size = new System.Drawing.Size(642, 416);
            this.networkDetailsReportOLViewer.TabIndex = 0;
            // 
            // NetworkDetailsReportOLView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 416);
            this.Controls.Add(this.networkDetailsReportOLViewer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(650, 450);
            this.Name = "NetworkDetailsReportOLView";
            this.Load += new System.EventHandler(this.NetworkDetailsReportView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsOLFolderListDataSetBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsMemberListDataSetBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.networkDetailsHeaderDataSetBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        internal Microsoft.Reporting.WinForms.ReportViewer networkDetailsReportOLViewer;
        private System.Windows.Forms.BindingSource networkDetailsMemberListDataSetBindingSource;
        private System.Windows.Forms.BindingSource networkDetailsHeaderDataSetBindingSource;
        private System.Windows.Forms.BindingSource networkDetailsOLFolderListDataSetBindingSource;

    }
}
