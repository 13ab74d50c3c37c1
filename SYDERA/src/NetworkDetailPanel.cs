/*
 * Builds a white panel whose docked children stack from top to bottom: a link label, a folder list
 * and a member list that fills the remaining space. It also holds a hidden text box and a tool
 * tip. The fields are internal so that the owning window can fill the lists and the link directly.
 * A click on the link opens whatever the link carries as its data.
 */
namespace SYDERA
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The detail view of one network that the main window shows in place of its lists: the local folder of the
    /// network (a link), its folders and its members.
    /// </summary>
    internal class NetworkDetailPanel : UserControl
    {
        internal TextBox mlTextBoxFSLocation;
        internal LinkLabel fileSharingPathLabel;
        internal ListView FoldersList;
        internal ListView PeersList;
        internal ToolTip toolTip;

        public NetworkDetailPanel()
        {
            mlTextBoxFSLocation = new TextBox();
            fileSharingPathLabel = new LinkLabel();
            FoldersList = new ListView();
            PeersList = new ListView();
            toolTip = new ToolTip();
            // Layout is suspended while docks and sizes are set, so the panel lays out once, at
            // ResumeLayout, and not after every change.
            SuspendLayout();

            mlTextBoxFSLocation.Visible = false;

            fileSharingPathLabel.Dock = DockStyle.Top;
            fileSharingPathLabel.Height = 22;
            fileSharingPathLabel.LinkClicked += (sender, e) =>
            {
                // Links without LinkData are ignored, so clicking a label whose link has no data
                // does nothing.
                if (e.Link.LinkData != null)
                    BELDADEX.MiscIO.LaunchUrl(e.Link.LinkData.ToString(), false); // the desktop's opener
            };

            FoldersList.Dock = DockStyle.Top;
            FoldersList.Height = 140;
            FoldersList.View = View.Details;
            FoldersList.HeaderStyle = ColumnHeaderStyle.None;
            FoldersList.FullRowSelect = true;
            FoldersList.MultiSelect = false;
            // There is one unnamed column and no header, so each folder row shows a single text.
            FoldersList.Columns.Add(string.Empty, 440);

            PeersList.Dock = DockStyle.Fill;
            PeersList.View = View.Details;
            PeersList.HeaderStyle = ColumnHeaderStyle.None;
            PeersList.FullRowSelect = true;
            PeersList.MultiSelect = false;
            PeersList.Columns.Add(string.Empty, 150);
            PeersList.Columns.Add(string.Empty, 150);
            // The member list has three unnamed columns of 150 pixels each, with no header.
            PeersList.Columns.Add(string.Empty, 150);

            // Docking is applied from the last control added back to the first. The label
            // therefore takes the top edge, the folder list sits under it, and the member list,
            // added first, fills what is left; reordering these adds changes the stacking.
            Controls.Add(PeersList);
            Controls.Add(FoldersList);
            Controls.Add(fileSharingPathLabel);
            Controls.Add(mlTextBoxFSLocation);
            BackColor = Color.White;
            ResumeLayout(false);
        }
    }
}
