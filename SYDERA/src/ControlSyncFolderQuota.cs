/*
 * Wizard page control that shows a sync folder's current size and the free space on its drive, and
 * lets the user set a size quota, a warning percentage and what happens when the quota is
 * exceeded. The constructor only stores the values passed in. The Load handler later turns them
 * into control values, chooses which inputs are editable from the wizard's operation type and the
 * license, and may hide the wizard's Next button. After that, changes to the percentage spinner
 * recompute the quota text from the folder size. A key press in the quota box sets a flag that the
 * spinner handler reads and then clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA
{
  public class ControlSyncFolderQuota : UserControl
  {
    private IContainer components;
    internal Label lblFolderSize;
    internal Label lblDiskRemaining;
    internal Label lblFolderSizeLabel;
    internal TextBox tbQuotaSize;
    internal ComboBox cbQuotaSizeUnits;
    internal ToolTip toolTipSyncFolderQuota;
    /// <summary>
    /// Free bytes on the sync folder's drive, filled in by Load.
    /// </summary>
    internal long lDiskSpaceRemaining = 0;
    private string sRootFolderPath = string.Empty;
    internal string sSyncFolderPath = string.Empty;
    /// <summary>
    /// Quota in bytes as passed in; Load compares it directly with the folder size in bytes and
    /// treats 0 as no quota set.
    /// </summary>
    private double dQuotaSize = 0;
    /// <summary>
    /// Passed-in warning percentage; Load clamps it before putting it into the spinner, whose range
    /// is 5 to 95.
    /// </summary>
    private int iQuotaWarningPercent = 10;
    /// <summary>
    /// Current sync folder size in bytes; 0 makes Load show "0 MB".
    /// </summary>
    private long lFolderSize = 0;
    private BELDADEX.QuotaSizeLimitExceededAction eQuotaLimitAction = BELDADEX.QuotaSizeLimitExceededAction.ToSpecifiedSize;
    internal Label lblspacelimitprefix;
    internal Label lblspacelimit;
    internal Label lblsuffix;
    internal NumericUpDown numPercentSpaceCheck;
    internal Label lblspacelimitsuffixlast;
    internal ComboBox cmbFolderQuotaExceededAction;
    internal Label lblFolderQuotaExceededAction;
    internal Label lblPercentSpaceLimitationLast;
    private WizardDialog WD;
    /// <summary>
    /// When true, choosing the second exceeded-action entry does not show the confirmation dialog.
    /// </summary>
    private bool bSkipVPPromptOnComboChange = false;
    /// <summary>
    /// The spinner handler recomputes the quota only while this is true; nothing in this class sets
    /// it.
    /// </summary>
    internal bool bQuotaChanged = false;
    /// <summary>
    /// Starts true, which locks all quota inputs in Load unless the operation type and license
    /// clear it.
    /// </summary>
    private bool bQuotaDefaults = true;
    internal Label lblSizeLimitIsDisabled;
    /// <summary>
    /// When true, Load fills the quota box through RethinkVPForQuotaSize instead of the default
    /// size calculation.
    /// </summary>
    private bool bQuotaDefaultsVP = false;
    /// <summary>
    /// Set by any key press in the quota box and cleared after each spinner change, so a typed
    /// value can win over the calculated one only once.
    /// </summary>
    private bool bQuotaSizeTyped = false;

    public ControlSyncFolderQuota(string inFolderPath, long inFolderSize, double inQuotaSize, 
      int inQuotaWarning, BELDADEX.QuotaSizeLimitExceededAction inQuotaExceededLimitAction, WizardDialog oWiz)
    {
      // Builds the child controls first; the stored values are applied to them only in Load, when
      // the wizard page is shown.
      this.InitializeComponent();

      this.sSyncFolderPath = inFolderPath;
      this.lFolderSize = inFolderSize;
      this.dQuotaSize = inQuotaSize;
      this.iQuotaWarningPercent = inQuotaWarning;
      this.eQuotaLimitAction = inQuotaExceededLimitAction;
      this.WD = oWiz;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components holds the tooltip, so disposing it releases that as well.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container(); System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SYDERA.ControlSyncFolderQuota));
      this.lblFolderSizeLabel = new System.Windows.Forms.Label();
      this.lblDiskRemaining = new System.Windows.Forms.Label();
      this.lblspacelimitprefix = new System.Windows.Forms.Label();
      this.tbQuotaSize = new System.Windows.Forms.TextBox();
      this.toolTipSyncFolderQuota = new System.Windows.Forms.ToolTip(this.components);
      this.cbQuotaSizeUnits = new System.Windows.Forms.ComboBox();
      this.lblFolderSize = new System.Windows.Forms.Label();
      this.lblspacelimit = new System.Windows.Forms.Label();
      this.lblsuffix = new System.Windows.Forms.Label();
      this.numPercentSpaceCheck = new System.Windows.Forms.NumericUpDown();
      this.lblPercentSpaceLimitationLast = new System.Windows.Forms.Label();
      this.lblspacelimitsuffixlast = new System.Windows.Forms.Label();
      this.cmbFolderQuotaExceededAction = new System.Windows.Forms.ComboBox();
      this.lblFolderQuotaExceededAction = new System.Windows.Forms.Label();
      this.lblSizeLimitIsDisabled = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.numPercentSpaceCheck)).BeginInit();
      this.SuspendLayout();
      // 
      // toolTipSyncFolderQuota
      // 
      this.toolTipSyncFolderQuota.AutoPopDelay = 10000;
      this.toolTipSyncFolderQuota.InitialDelay = 500;
      this.toolTipSyncFolderQuota.ReshowDelay = 100;
      // 
      // lblFolderSizeLabel
      // 
      this.lblFolderSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblFolderSizeLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblFolderSizeLabel.Location = new System.Drawing.Point(15, 50);
      this.lblFolderSizeLabel.Name = "lblFolderSizeLabel";
      this.lblFolderSizeLabel.Size = new System.Drawing.Size(230, 14);
      this.lblFolderSizeLabel.TabIndex = 1;
      this.lblFolderSizeLabel.Text = "Sync folder current size:";
      this.lblFolderSizeLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // lblDiskRemaining
      // 
      this.lblDiskRemaining.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblDiskRemaining.Location = new System.Drawing.Point(260, 50);
      this.lblDiskRemaining.Name = "lblDiskRemaining";
      this.lblDiskRemaining.Size = new System.Drawing.Size(160, 14);
      this.lblDiskRemaining.TabIndex = 3;
      this.lblDiskRemaining.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // lblspacelimitprefix
      // 
      this.lblspacelimitprefix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblspacelimitprefix.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblspacelimitprefix.Location = new System.Drawing.Point(15, 78);
      this.lblspacelimitprefix.MinimumSize = new System.Drawing.Size(0, 28);
      this.lblspacelimitprefix.Name = "lblspacelimitprefix";
      this.lblspacelimitprefix.Size = new System.Drawing.Size(230, 30);
      this.lblspacelimitprefix.TabIndex = 4;
      this.lblspacelimitprefix.Text = "Limit = ";
      this.lblspacelimitprefix.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // tbQuotaSize
      // 
      this.tbQuotaSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbQuotaSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tbQuotaSize.CausesValidation = false;
      this.tbQuotaSize.Location = new System.Drawing.Point(17, 113);
      this.tbQuotaSize.Name = "tbQuotaSize";
      this.tbQuotaSize.Size = new System.Drawing.Size(75, 22);
      this.tbQuotaSize.TabIndex = 5;
      this.tbQuotaSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.tbQuotaSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbQuotaSize_KeyPress);
      // 
      // cbQuotaSizeUnits
      // 
      this.cbQuotaSizeUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.cbQuotaSizeUnits.BackColor = System.Drawing.SystemColors.Menu;
      this.cbQuotaSizeUnits.CausesValidation = false;
      this.cbQuotaSizeUnits.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cbQuotaSizeUnits.FormattingEnabled = true;
      this.cbQuotaSizeUnits.Items.AddRange(new object[] {
            "MB",
            "GB",
            "TB"});
      this.cbQuotaSizeUnits.Location = new System.Drawing.Point(100, 113);
      this.cbQuotaSizeUnits.Name = "cbQuotaSizeUnits";
      this.cbQuotaSizeUnits.Size = new System.Drawing.Size(45, 22);
      this.cbQuotaSizeUnits.TabIndex = 6;
      // 
      // lblFolderSize
      // 
      this.lblFolderSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblFolderSize.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblFolderSize.Location = new System.Drawing.Point(15, 20);
      this.lblFolderSize.Name = "lblFolderSize";
      this.lblFolderSize.Size = new System.Drawing.Size(230, 14);
      this.lblFolderSize.TabIndex = 7;
      this.lblFolderSize.Text = "Folder quota for ";
      this.lblFolderSize.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // lblspacelimit
      // 
      this.lblspacelimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblspacelimit.Location = new System.Drawing.Point(260, 20);
      this.lblspacelimit.Name = "lblspacelimit";
      this.lblspacelimit.Size = new System.Drawing.Size(160, 14);
      this.lblspacelimit.TabIndex = 8;
      this.lblspacelimit.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // lblsuffix
      // 
      this.lblsuffix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblsuffix.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblsuffix.Location = new System.Drawing.Point(230, 78);
      this.lblsuffix.MinimumSize = new System.Drawing.Size(0, 28);
      this.lblsuffix.Name = "lblsuffix";
      this.lblsuffix.Size = new System.Drawing.Size(195, 30);
      this.lblsuffix.TabIndex = 9;
      this.lblsuffix.Text = "%";
      this.lblsuffix.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // numPercentSpaceCheck
      // 
      this.numPercentSpaceCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.numPercentSpaceCheck.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.numPercentSpaceCheck.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numPercentSpaceCheck.Location = new System.Drawing.Point(232, 113);
      this.numPercentSpaceCheck.Maximum = new decimal(new int[] {
            95,
            0,
            0,
            0});
      this.numPercentSpaceCheck.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numPercentSpaceCheck.Name = "numPercentSpaceCheck";
      this.numPercentSpaceCheck.ReadOnly = true;
      this.numPercentSpaceCheck.Size = new System.Drawing.Size(45, 22);
      this.numPercentSpaceCheck.TabIndex = 10;
      this.numPercentSpaceCheck.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.numPercentSpaceCheck.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.numPercentSpaceCheck.ValueChanged += new System.EventHandler(this.numPercentSpaceCheck_ValueChanged);
      // 
      // lblPercentSpaceLimitationLast
      // 
      this.lblPercentSpaceLimitationLast.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblPercentSpaceLimitationLast.Location = new System.Drawing.Point(15, 205);
      this.lblPercentSpaceLimitationLast.Name = "lblPercentSpaceLimitationLast";
      this.lblPercentSpaceLimitationLast.Size = new System.Drawing.Size(400, 100);
      this.lblPercentSpaceLimitationLast.TabIndex = 11;
      this.lblPercentSpaceLimitationLast.Text = resources.GetString("lblPercentSpaceLimitationLast.Text");
      // 
      // lblspacelimitsuffixlast
      // 
      this.lblspacelimitsuffixlast.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblspacelimitsuffixlast.AutoSize = true;
      this.lblspacelimitsuffixlast.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblspacelimitsuffixlast.Location = new System.Drawing.Point(282, 113);
      this.lblspacelimitsuffixlast.Name = "lblspacelimitsuffixlast";
      this.lblspacelimitsuffixlast.Size = new System.Drawing.Size(22, 14);
      this.lblspacelimitsuffixlast.TabIndex = 12;
      this.lblspacelimitsuffixlast.Text = "% or";
      // 
      // cmbFolderQuotaExceededAction
      // 
      this.cmbFolderQuotaExceededAction.BackColor = System.Drawing.SystemColors.Menu;
      this.cmbFolderQuotaExceededAction.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cmbFolderQuotaExceededAction.FormattingEnabled = true;
      this.cmbFolderQuotaExceededAction.Location = new System.Drawing.Point(15, 178);
      this.cmbFolderQuotaExceededAction.Name = "cmbFolderQuotaExceededAction";
      this.cmbFolderQuotaExceededAction.Size = new System.Drawing.Size(200, 22);
      this.cmbFolderQuotaExceededAction.TabIndex = 14;
      this.cmbFolderQuotaExceededAction.SelectedIndexChanged += new System.EventHandler(this.cmbFolderQuotaExceededAction_SelectedIndexChanged);
      // 
      // lblFolderQuotaExceededAction
      // 
      this.lblFolderQuotaExceededAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblFolderQuotaExceededAction.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblFolderQuotaExceededAction.Location = new System.Drawing.Point(15, 145);
      this.lblFolderQuotaExceededAction.Name = "lblFolderQuotaExceededAction";
      this.lblFolderQuotaExceededAction.Size = new System.Drawing.Size(395, 28);
      this.lblFolderQuotaExceededAction.TabIndex = 15;
      this.lblFolderQuotaExceededAction.Text = "What should happen when the quota limit is exceeded?";
      this.lblFolderQuotaExceededAction.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // lblSizeLimitIsDisabled
      // 
      this.lblSizeLimitIsDisabled.AutoSize = true;
      this.lblSizeLimitIsDisabled.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblSizeLimitIsDisabled.Location = new System.Drawing.Point(312, 121);
      this.lblSizeLimitIsDisabled.Name = "lblSizeLimitIsDisabled";
      this.lblSizeLimitIsDisabled.Size = new System.Drawing.Size(67, 14);
      this.lblSizeLimitIsDisabled.TabIndex = 16;
      this.lblSizeLimitIsDisabled.Text = "disabled";
      // 
      // ControlSyncFolderQuota
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.lblSizeLimitIsDisabled);
      this.Controls.Add(this.lblFolderQuotaExceededAction);
      this.Controls.Add(this.cmbFolderQuotaExceededAction);
      this.Controls.Add(this.lblspacelimitsuffixlast);
      this.Controls.Add(this.lblPercentSpaceLimitationLast);
      this.Controls.Add(this.numPercentSpaceCheck);
      this.Controls.Add(this.lblsuffix);
      this.Controls.Add(this.lblspacelimit);
      this.Controls.Add(this.lblFolderSize);
      this.Controls.Add(this.cbQuotaSizeUnits);
      this.Controls.Add(this.tbQuotaSize);
      this.Controls.Add(this.lblspacelimitprefix);
      this.Controls.Add(this.lblDiskRemaining);
      this.Controls.Add(this.lblFolderSizeLabel);
      this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "ControlSyncFolderQuota";
      this.Size = new System.Drawing.Size(425, 320);
      this.Load += new System.EventHandler(this.ControlSyncFolderQuota_Load);
      ((System.ComponentModel.ISupportInitialize)(this.numPercentSpaceCheck)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region Events

    private void ControlSyncFolderQuota_Load(object sender, System.EventArgs e)
    { 
      // Any exception below is logged and swallowed, so a failure partway leaves the later steps
      // undone and the page partly filled.
      try
      {
        #region language

        if (GUIInterface.Instance.Language.ActiveLanguage.ToLower() == "de")
        {
          lblSizeLimitIsDisabled.Text = "%";
        }
        else if (GUIInterface.Instance.Language.ActiveLanguage.ToLower() == "fr")
        {
          lblSizeLimitIsDisabled.Text = "disabled";
        }
        else
        {
          lblSizeLimitIsDisabled.Text = string.Empty;
        }

        #endregion language

        // Puts the caret in the quota box when the page opens, if it can take focus.
        if (this.tbQuotaSize.CanFocus == true)
        {
          this.tbQuotaSize.Focus();
        }

        #region flags
        // Creating a sync folder leaves every input editable. For other operation types
        // bQuotaDefaults stays true and the inputs are locked further down.
        if (this.WD.dropboxOperationType == WizardDialog.OperationType.CreateSyncFolder)
        {
          this.bQuotaDefaults = false;
        }
        else if (this.WD.dropboxOperationType == WizardDialog.OperationType.ModifyFolderQuota)
        {
          // With an admin-allowed license and the Parent role, the quota box is filled by
          // RethinkVPForQuotaSize and the inputs stay editable.
          if (GUIInterface.Instance.License.AdminAllowed == true)
          {
            if (this.WD.wizdata_.InviterNetwork.Role == BELDADEX.Role.Parent)
            {
              this.bQuotaDefaultsVP = true;
              this.bQuotaDefaults = false;
            }
          }

          // This test runs after the admin test, so a free license always locks the inputs,
          // whatever role was matched above.
          if (GUIInterface.Instance.License.IsFree == true)
          {
            this.bQuotaDefaultsVP = true;
            this.bQuotaDefaults = true;
          }
        }
        #endregion

        #region size label

        // Example: a 500 MB folder (524288000 bytes) is below 1 GiB and is shown as a megabyte
        // figure; anything from 1 GiB up is shown as gigabytes. The label carries no unit suffix.
        if (this.lFolderSize > 0)
        {
          string sBytesFormatted = string.Empty;
          ByteConverterForDisplay oBytes = new ByteConverterForDisplay(this.lFolderSize);

          if (this.lFolderSize < 1073741824) // 1024*1024*1024
          {
            sBytesFormatted = oBytes.ConvertForDisplay(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatMegaBytesWithoutSuffix);
          }
          else if (this.lFolderSize >= 1073741824)
          {
            sBytesFormatted = oBytes.ConvertForDisplay(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatGigaBytesWithoutSuffix);
          }
          else if (this.lFolderSize >= 1099511627776) // 1024*1024*1024*1024
          {
            sBytesFormatted = oBytes.ConvertForDisplay(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatTeraBytesWithoutSuffix);
          }
          this.lblspacelimit.Text = sBytesFormatted;
        }
        else
        {
          this.lblspacelimit.Text = "0 MB";
          // With an empty folder the unit box starts on MB so it has a selection.
          this.cbQuotaSizeUnits.SelectedIndex = 0;
        }
        #endregion

        #region size settings

        // Default size: a stored quota above 0 is used as it is. Otherwise the folder size plus
        // 10% is used, or 0 if the folder is empty too. Example: quota 0 and folder 524288000
        // bytes gives 576716800 bytes, below 1 GiB, so the box gets the megabyte figure and the
        // unit MB.
        if (this.bQuotaDefaultsVP == false)
        {
          double dQuotaLimit = 0;
          if (this.dQuotaSize > 0)
            dQuotaLimit = this.dQuotaSize;
          else if ((this.dQuotaSize == 0) && (this.lFolderSize > 0))
            dQuotaLimit = System.Convert.ToDouble(this.lFolderSize) * 1.1; // Add 10% for growth

          ByteConverterForDisplay oBytes = new ByteConverterForDisplay(System.Convert.ToInt64(dQuotaLimit));

          UInt64 dUIntQuotaFolderSize = System.Convert.ToUInt64(dQuotaLimit);

          // The unit thresholds are 1 GiB and 1 TiB; the unit box indexes 0, 1 and 2 match the MB,
          // GB and TB items added in InitializeComponent.
          if (dUIntQuotaFolderSize < 1073741824) // 1024*1024*1024
          {
            this.tbQuotaSize.Text = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatMegaBytesWithoutSuffix).ToString();
            this.cbQuotaSizeUnits.SelectedIndex = 0; // MB
          }
          else if (dUIntQuotaFolderSize >= 1073741824 && dUIntQuotaFolderSize < 1099511627776)
          {
            this.tbQuotaSize.Text = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatGigaBytesWithoutSuffix).ToString();
            this.cbQuotaSizeUnits.SelectedIndex = 1; // GB
          }
          else if (dUIntQuotaFolderSize >= 1099511627776)
          {
            this.tbQuotaSize.Text = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatTeraBytesWithoutSuffix).ToString();
            this.cbQuotaSizeUnits.SelectedIndex = 2; // TB
          }
        }
        #endregion

        #region percentage check

        int iPercent = 0;
        // A stored 0 becomes the default of 10, and anything above 95 is cut to the spinner
        // maximum. Setting Value here raises ValueChanged, which does nothing while bQuotaChanged
        // is false.
        if (this.iQuotaWarningPercent == 0)
        {
          iPercent = 10;
        }
        else if(this.iQuotaWarningPercent > 95)
        {
          iPercent = 95;
        }
        else
        {
          iPercent = this.iQuotaWarningPercent;
        }

        this.numPercentSpaceCheck.Value = System.Convert.ToDecimal(iPercent);
        #endregion

        #region free space

        // Free space is read for the drive root of the sync folder and shown in MB below 1 GiB, in
        // GB below 1 TiB, and in TB otherwise.
        this.sRootFolderPath = System.IO.Directory.GetDirectoryRoot(this.sSyncFolderPath); // "C:\";
        this.lDiskSpaceRemaining = DiskData.GetFreeDiskSpace(this.sRootFolderPath);

        if (this.lDiskSpaceRemaining < 1073741824) // 1024*1024*1024;
        {
          this.lblDiskRemaining.Text = DiskData.GetFreeDiskSpaceAsMB(this.sRootFolderPath);
        }
        else if (this.lDiskSpaceRemaining < 1099511627776)
        {
          this.lblDiskRemaining.Text = DiskData.GetFreeDiskSpaceAsGB(this.sRootFolderPath);
        }
        else
        {
          this.lblDiskRemaining.Text = DiskData.GetFreeDiskSpaceAsTB(this.sRootFolderPath);
        }
        
        #endregion

        #region action for quota exceeded

        // The two entries are added in this order, and the selection logic below and in the
        // SelectedIndexChanged handler depends on their positions.
        this.cmbFolderQuotaExceededAction.Items.Add(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.Ignore));
        this.cmbFolderQuotaExceededAction.Items.Add(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.AllowSpecifiedSizeOnly));
        
        if (this.eQuotaLimitAction == BELDADEX.QuotaSizeLimitExceededAction.Ignore)
        {
          // The stored setting is shown as it is, without prompting the user again.
          this.bSkipVPPromptOnComboChange = true;
          this.cmbFolderQuotaExceededAction.SelectedIndex = 1; 
        }
        else
        {
          this.cmbFolderQuotaExceededAction.SelectedIndex = 0;
        }
        
        // Runs after the items are added, because the width is measured from their text.
        this.cmbFolderQuotaExceededAction_ComboWidthDynamic(this.cmbFolderQuotaExceededAction);
        #endregion

        #region enable control
        string sRootFolderPath = System.IO.Directory.GetDirectoryRoot(this.sSyncFolderPath); // "C:\";
        // Free space is read again here, and this later reading drives the enable and red-marking
        // checks below.
        long lDiskSpaceRemaining = DiskData.GetFreeDiskSpace(sRootFolderPath);

        if (this.bQuotaDefaultsVP == true)
        {
          // Replaces the box value with one built from the folder size and the spinner percentage,
          // and marks it red if the stored quota is not below the free space.
          RethinkVPForQuotaSize(lDiskSpaceRemaining);
        }

        // Can't change if there is not even enough free space to hold the files we are backing up.
        if (this.bQuotaDefaults == true || this.lFolderSize >= System.Convert.ToInt64(lDiskSpaceRemaining))
        {
          this.tbQuotaSize.Enabled = false;
          this.cbQuotaSizeUnits.Enabled = false;
          this.numPercentSpaceCheck.Enabled = false;
          this.cmbFolderQuotaExceededAction.Enabled = false;
        }

        if (this.lFolderSize >= System.Convert.ToInt64(lDiskSpaceRemaining))
        {
          // This label should tell the user there is not enough free space to back the folder up.
          this.lblDiskRemaining.ForeColor = System.Drawing.Color.Red;
          this.lblDiskRemaining.Font = new System.Drawing.Font(this.lblDiskRemaining.Font.FontFamily, this.lblDiskRemaining.Font.Size, System.Drawing.FontStyle.Bold);
          // Turning off and hiding Next stops the user from finishing the wizard from this page
          // while the folder does not fit on the drive.
          this.WD.buttonNext.Enabled = false;
          this.WD.buttonNext.Visible = false;
        }

        // If the quota they have already created on the sync folder is over the default, then the values start out RED
        if (this.WD.dropboxOperationType == WizardDialog.OperationType.ModifyFolderQuota && this.dQuotaSize <= System.Convert.ToDouble(this.lFolderSize) && this.dQuotaSize != 0)
        {
          this.lblspacelimit.ForeColor = System.Drawing.Color.Red;
          this.lblspacelimit.Font = new System.Drawing.Font(this.lblDiskRemaining.Font.FontFamily, this.lblDiskRemaining.Font.Size, System.Drawing.FontStyle.Bold);
          
          this.tbQuotaSize.ForeColor = System.Drawing.Color.Red;
          this.tbQuotaSize.Font = new System.Drawing.Font(this.lblDiskRemaining.Font.FontFamily, this.lblDiskRemaining.Font.Size, System.Drawing.FontStyle.Bold);
        }
        #endregion

      }
      catch (Exception ex)
      {
        SYDERAInterface.GUIInterface.Instance.WriteLog("ControlSyncFolderQuota_Load: " + ex.ToString(), true);
      }
    }

    private void RethinkVPForQuotaSize(long inFreeSpace)
    {
      // Flags a stored quota at or above the drive's free space by making the quota box red and
      // bold, and the folder size label too if the folder is not empty.
      double dFreeSpace = System.Convert.ToDouble(inFreeSpace);

      if (this.dQuotaSize >= dFreeSpace)
      {
        this.tbQuotaSize.ForeColor = System.Drawing.Color.Red;
        this.tbQuotaSize.Font = new System.Drawing.Font(lblDiskRemaining.Font.FontFamily, lblDiskRemaining.Font.Size, System.Drawing.FontStyle.Bold);
        if (this.lFolderSize > 0)
        {
          this.lblspacelimit.ForeColor = System.Drawing.Color.Red;
          this.lblspacelimit.Font = new System.Drawing.Font(lblDiskRemaining.Font.FontFamily, lblDiskRemaining.Font.Size, System.Drawing.FontStyle.Bold);
        }
      }

      double dFolderSize = 0;
      double dQuotaPercentage = System.Convert.ToDouble(this.numPercentSpaceCheck.Value);
      // Example: spinner 10 gives a factor of 1.1, so a 2 GiB folder with no stored quota becomes
      // about 2.2 GiB and is shown in GB.
      double dQuotaCalc = 1 + (dQuotaPercentage / 100);
      double dTempFolderSize = System.Convert.ToDouble(this.lFolderSize);

      if (this.dQuotaSize > 0)
      {
        // A stored quota larger than the folder is kept as the base; otherwise the current size
        // grown by the spinner percentage is used.
        if (this.lFolderSize < this.dQuotaSize)
        {
          //If the folder is less than allocated size, build around the allocation size
          dFolderSize = this.dQuotaSize;
        }
        else
          //Otherwise, the folder is larger, so build around the current size.
          dFolderSize = dTempFolderSize * dQuotaCalc;
      }
      else
        dFolderSize = dTempFolderSize * dQuotaCalc;

      ByteConverterForDisplay oBytes = new ByteConverterForDisplay(System.Convert.ToInt64(dFolderSize));
      
      long lDisplayOnlyQuotaFolderSize = System.Convert.ToInt64(dFolderSize);

      if (lDisplayOnlyQuotaFolderSize < 1073741824) // 1024*1024*1024
      {
        this.tbQuotaSize.Text = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatMegaBytesWithoutSuffix).ToString();
        this.cbQuotaSizeUnits.SelectedIndex = 0; // MB
      }
      else if (lDisplayOnlyQuotaFolderSize >= 1073741824 && lDisplayOnlyQuotaFolderSize < 1099511627776)
      {
        this.tbQuotaSize.Text = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatGigaBytesWithoutSuffix).ToString();
        this.cbQuotaSizeUnits.SelectedIndex = 1; // GB
      }
      else if (lDisplayOnlyQuotaFolderSize >= 1099511627776)
      {
        this.tbQuotaSize.Text = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatTeraBytesWithoutSuffix).ToString();
        this.cbQuotaSizeUnits.SelectedIndex = 2; // TB
      }
    }

    /// <summary>
    /// Widens the combo to its longest item plus a 30 pixel margin; it never makes it narrower than
    /// its current width.
    /// </summary>
    private void cmbFolderQuotaExceededAction_ComboWidthDynamic(ComboBox cbEvent)
    {
      // Adjust the width of the combo to fit the strings in it.
      int iWidth = cbEvent.Width;
      int currWidth = 0;

      //Make a graphics canvas, but don't forget to dispose it
      System.Drawing.Graphics currCanvas = this.CreateGraphics();
      for (int i = 0; i < cbEvent.Items.Count; i++)
      {
        //Construct the string
        string itemString = cbEvent.Items[i].ToString();

        //Make some measurements
        currWidth = (int)currCanvas.MeasureString(itemString, cmbFolderQuotaExceededAction.Font).Width;
        if (iWidth < currWidth)
          iWidth = currWidth;
      }

      //Set combobox width to that of the longest string 
      //MAGIC: add a bit more width due to the scrollbars, borderwidths etc...
      const int SCROLLBAR_WIDTH_AND_MARGIN_PIXELS = 30;
      cmbFolderQuotaExceededAction.Width = iWidth + SCROLLBAR_WIDTH_AND_MARGIN_PIXELS;

      //Magic to get rid of horizontal scrollbar that's half visible...
      cmbFolderQuotaExceededAction.SelectionStart = 0;
      currCanvas.Dispose();
    }

    /// <summary>
    /// Only a change to the second entry asks for confirmation, with No as the default button.
    /// Answering No moves the selection back to the first entry, which raises this handler again
    /// with an index that needs no prompt.
    /// </summary>
    private void cmbFolderQuotaExceededAction_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (cmbFolderQuotaExceededAction.SelectedIndex == 1)
      {
        if (this.bSkipVPPromptOnComboChange == false)
        {
          DialogResult dResult = MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.VPDisclosureIgnoreBackup),
            SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.Confirm), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
          if (dResult == DialogResult.No)
          {
            this.cmbFolderQuotaExceededAction.SelectedIndex = 0; // means "Ignore"
          }
        }
      }
    }

    /// <summary>
    /// Recomputes the quota box from the spinner, but only while bQuotaChanged is true; the typed
    /// flag is cleared either way.
    /// </summary>
    private void numPercentSpaceCheck_ValueChanged(object e, System.EventArgs t)
    {
      if (this.bQuotaChanged == true)
      {
        double dQuotaPercentage = System.Convert.ToDouble(this.numPercentSpaceCheck.Value);
        double dQuotaCalc = 1 + (dQuotaPercentage / 100);

        double dTempFolderSize = System.Convert.ToDouble(this.lFolderSize);

        // dCheckFileSize1 is the folder size grown by the spinner percentage. dCheckFileSize2 is
        // the box value turned into bytes using the selected unit, and it stays 0 if no unit is
        // selected.
        double dCheckFileSize1 = System.Convert.ToDouble(dTempFolderSize * dQuotaCalc);
        long lQuotaFolderSize = 0;
        // Quota currently stored on the wizard's inviter network, taken as bytes.
        double dOrigFolderSize = System.Convert.ToDouble(this.WD.wizdata_.InviterNetwork.QuotaSize);
        double dDisplayValue = 0;
        double dFolderSize = 0;
        double dTextValue = System.Convert.ToDouble(this.tbQuotaSize.Text);
        double dCheckFileSize2 = 0;
          
        switch(this.cbQuotaSizeUnits.SelectedIndex)
        {
          case 0:
            dCheckFileSize2 = (1048576 * dTextValue);
            break;
          case 1:
            dCheckFileSize2 = (1073741824 * dTextValue);
            break;
          case 2:
            dCheckFileSize2 = (1099511627776 * dTextValue);
            break;
        }

        // When the stored quota or the box value is below the calculated size, the calculated size
        // wins unless the user has typed a larger value since the last change. Example: folder 1
        // GiB, spinner 20, box "1" GB gives a calculated 1288490188.8 bytes against 1073741824, so
        // the calculated size is used and shown in GB.
        if (dOrigFolderSize < dCheckFileSize1 || dCheckFileSize2 < dCheckFileSize1)
        {
          if ((dCheckFileSize2 > dCheckFileSize1) && (this.bQuotaSizeTyped == true))
          {
            dFolderSize = dCheckFileSize2;
          }
          else
          {
            // If exceeded defaults or the tbQuotaSize.Text value exceeds the calculation then use the calculation.
            dFolderSize = dCheckFileSize1;
          }
        }
        else if (dCheckFileSize2 != dOrigFolderSize)
        {
          if (this.bQuotaSizeTyped == true && dCheckFileSize2 > dOrigFolderSize)
          {
            dFolderSize = dCheckFileSize2; // USES UI VALUE
          }
          else if (dCheckFileSize1 > 0)
          {
            dFolderSize = dOrigFolderSize;
          }
          else
          {
            dFolderSize = dCheckFileSize1;
          }
        }
        else
        {
          dFolderSize = dOrigFolderSize;
        }

        lQuotaFolderSize = System.Convert.ToInt64(dFolderSize);
        ByteConverterForDisplay oBytes = new ByteConverterForDisplay(lQuotaFolderSize);

        // A result of 0 leaves the box value and unit as they are; other results choose the MB, GB
        // or TB unit by the same 1 GiB and 1 TiB thresholds used in Load.
        if (lQuotaFolderSize == 0)
        {
          dDisplayValue = System.Convert.ToDouble(this.tbQuotaSize.Text);
        }
        else if (lQuotaFolderSize < 1073741824) // 1024*1024*1024
        {
          dDisplayValue = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatMegaBytesWithoutSuffix);
          this.cbQuotaSizeUnits.SelectedIndex = 0; // MB
        }
        else if (lQuotaFolderSize >= 1073741824 && lQuotaFolderSize < 1099511627776)
        {
          dDisplayValue = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatGigaBytesWithoutSuffix);
          this.cbQuotaSizeUnits.SelectedIndex = 1; // GB
        }
        else if (lQuotaFolderSize >= 1099511627776)
        {
          dDisplayValue = oBytes.ConvertForCalculations(BELDADEX.ByteConverterForDisplay.ByteFormat.FormatTeraBytesWithoutSuffix);
          this.cbQuotaSizeUnits.SelectedIndex = 2; // TB
        }

        this.tbQuotaSize.Text = dDisplayValue.ToString();
      }

      this.bQuotaSizeTyped = false;
    }

    /// <summary>
    /// Marks that the quota box was typed into, so the next spinner change may keep a larger typed
    /// value.
    /// </summary>
    private void tbQuotaSize_KeyPress(object e, System.EventArgs t)
    {
      this.bQuotaSizeTyped = true;
    }
    #endregion
  }
}
