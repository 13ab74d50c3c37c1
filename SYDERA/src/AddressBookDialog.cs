/*
 * A modal picker that lets the user choose Outlook contacts and hands their email addresses back
 * through the StringCollection given to the constructor. Control runs as a chain of event
 * handlers: the Load handler fills the template combo from the profiles XML, a template selection
 * reloads the folder combo, and a folder selection refills the grid through OnFillContactsListView
 * and FillContactsListView. The loaded folders and contacts live in fields shared by these steps,
 * and the filter box narrows the loaded list without fetching again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Drawing;
using SYDERAInterface;
using BELDADEX;

namespace SYDERA
{
	public class AddressBookDialog : Form
	{
		#region Properties and Variables
		List<OutlookFolderInfo> addressBookFolders = null;
		List<OutlookContactInfo> addressBookContacts = null;
		List<OutlookContactInfo> filteredAddressBookContacts = null; //contains the filtered addressBookSource
		/// <summary>
		/// Owned by the caller; OnAdd only appends to it, so the chosen addresses are read from
		/// this same instance after the dialog closes.
		/// </summary>
		private StringCollection selectedEmailAddresses = null;
		/// <summary>
		/// Positions that CatchAndPaintIndexOfBoldItems draws in bold: the default template and the
		/// default folder.
		/// </summary>
		private int indexOfBoldContactTemplate;
		private int indexOfBoldAddressBookFolder;
		string boldAddressBookFolder = string.Empty;
		/// <summary>
		/// Index of the all-folders entry in the folder combo; -1 until the first folder load.
		/// FillContactsListView merges every folder only while this index is selected.
		/// </summary>
		int indexOfBoldLastSelectedFolder = -1;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor used to show the AddressBookDialog
		/// </summary>
		/// <param name="selectedEmailAddresses"></param>
		public AddressBookDialog(StringCollection selectedEmailAddresses)
		{
			this.InitializeComponent();
			this.selectedEmailAddresses = selectedEmailAddresses;
		}
		#endregion

		#region Methods
		#region Methods for loading the contacts and folders
		/// <summary>
		/// Adds one combo item per profile node. Setting SelectedIndex raises SelectedIndexChanged,
		/// so folders and contacts are already loaded during this loop. The bold index follows the
		/// selection after each node.
		/// </summary>
		void InitializeContactTemplatesComboBox()
		{
			System.Xml.XmlElement allProfiles = GUIInterface.Instance.GetOLProfiles();
			foreach (System.Xml.XmlNode ctnode in allProfiles.ChildNodes)
			{
				// Each profile node must carry the name attribute; its value is the text shown in
				// the combo and later passed on as the contact template.
				string name = ctnode.Attributes.GetNamedItem(Constants.OLDetailsContactName).Value;

				int temp = this.cmbContactTemplates.Items.Add(name);

				System.Xml.XmlNode isDefault = ctnode.Attributes.GetNamedItem(Constants.OLDetailsContactIsDefault);
				// Only the template marked as default takes the selection; any other node selects
				// index 0 only while nothing is selected yet.
				if (isDefault != null && isDefault.Value.Equals(Constants.S_TRUE))
					cmbContactTemplates.SelectedIndex = temp;
				else if (cmbContactTemplates.SelectedIndex < 0)
					cmbContactTemplates.SelectedIndex = 0;

				this.indexOfBoldContactTemplate = cmbContactTemplates.SelectedIndex;
			}


			// With fewer than two templates there is nothing to choose, so the combo is disabled.
			if (cmbContactTemplates.Items.Count < 2) { cmbContactTemplates.Enabled = false; }
			else { cmbContactTemplates.Enabled = true; }
		}
		/// <summary>
		/// Rebuilds the folder combo for the given profile, then refills the grid. Each item reads
		/// as the folder name followed by its path in parentheses, a form FillContactsListView
		/// parses back into the path.
		/// </summary>
		void UpdateAddressBookFolderComboBox(string profile)
		{
			addressBookFolders = GUIInterface.Instance.GetAllOLContactFolders(profile);
			cmbAddressBookFolder.Items.Clear();

			// The extra entry standing for all folders of the profile merged together.
			string allAdressBooksItem = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Contacts) + " (" + GUIInterface.Instance.Language.TransMsg(LanguageKeys.cb_OnlyPersonalAddressBooks) + ")";
			cmbAddressBookFolder.Items.Add(allAdressBooksItem);

			string item = string.Empty;
			// The bold default is the first folder returned, replaced by any folder flagged
			// IsDefault; if several are flagged, the last one wins.
			for (int x = 0; x < this.addressBookFolders.Count; x++)
			{
				OutlookFolderInfo folderInfo = this.addressBookFolders[x];
				item = folderInfo.FolderName + " (" + folderInfo.FolderPath + ")";
				//this just indexing
				cmbAddressBookFolder.Items.Add(item);

				// this is to find out the boldItem
				// a.) if its items 0 then select a little bit bold item (default folder)
				if (x == 0)
				{ this.boldAddressBookFolder = item; }
				// b.) someone has defined one item to be the default by calling this utilities
				//     overwrite the bold item (default folder)
				if (folderInfo.IsDefault)
				{ this.boldAddressBookFolder = item; }

			}

			// this for loop only needed to find out which item has to be bold and which 
			// one was last selected in the addressbook.
			for (int i = 0; i < cmbAddressBookFolder.Items.Count; i++)
			{
				// The combo is Sorted, so items do not keep insertion order; both the bold folder
				// and the all-folders entry are found by their text. Selecting the bold item
				// raises SelectedIndexChanged, which already fills the grid.
				if (cmbAddressBookFolder.Items[i].ToString() == this.boldAddressBookFolder)
				{
					cmbAddressBookFolder.SelectedIndex = i;
					indexOfBoldAddressBookFolder = i;
				}

				if (cmbAddressBookFolder.Items[i].ToString() == allAdressBooksItem)
				{
					indexOfBoldLastSelectedFolder = i;
				}
			}
			cmbAddressBookFolder.Invalidate();
			// Fills the grid for the current selection, repeating the fill raised above whenever
			// SelectedIndex was set.
			OnFillContactsListView(cmbAddressBookFolder, new System.EventArgs());
		}

		void FillContactsListView(string contactTemplate, string addressBookFolder)
		{
			// Unbinding first leaves the grid empty when no contact survives the steps below.
			this.contacts_listView.DataSource = null;

			if (this.indexOfBoldLastSelectedFolder > -1 && this.cmbAddressBookFolder.SelectedIndex == this.indexOfBoldLastSelectedFolder)
			{
				// The all-folders case reuses the existing list, emptied, and appends the contacts
				// of each folder in folder order.
				if (this.addressBookContacts != null)
				{
					this.addressBookContacts.Clear();
				}

				for (int i = 0; i < this.addressBookFolders.Count; i++)
				{
					OutlookFolderInfo info = this.addressBookFolders[i];
					addressBookContacts.AddRange(GUIInterface.Instance.GetAllOLContacts(contactTemplate, info));
				}
			}
			else
			{
				// For an item "Contacts (\\Box\Contacts)", the second piece after splitting at '('
				// is "\\Box\Contacts)", and trimming ')' gives the path matched below.
				string folderPath = this.cmbAddressBookFolder.SelectedItem.ToString();
				string[] parts = folderPath.Split('(');
				if (parts != null && parts.Length > 1)
				{
					folderPath = parts[1].TrimEnd(')');
				}

				OutlookFolderInfo folder = this.addressBookFolders.Find(delegate(OutlookFolderInfo f)
				{
					return f.FolderPath == folderPath;
				});
				this.addressBookContacts = GUIInterface.Instance.GetAllOLContacts(contactTemplate, folder);
			}

			if (this.addressBookContacts != null && this.addressBookContacts.Count > 0)
			{
				addressBookContacts.Sort(AddressBookDialog.CompareBySurName);

				// Removes empty contacts, contacts without any address, and entries equal to their
				// predecessor in surname order. Walking from the end keeps RemoveAt from shifting
				// entries not yet visited.
				for (int i = this.addressBookContacts.Count - 1; i >= 0; i--)
				{
					if (this.addressBookContacts[i].CompareTo(new OutlookContactInfo()) == 0)
					{
						this.addressBookContacts.RemoveAt(i);
						continue;
					}

					if (string.IsNullOrEmpty(this.addressBookContacts[i].Email1) && string.IsNullOrEmpty(this.addressBookContacts[i].Email2) && string.IsNullOrEmpty(this.addressBookContacts[i].Email3))
					{
						this.addressBookContacts.RemoveAt(i);
						continue;
					}

					if (i > 0 && this.addressBookContacts[i].CompareTo(this.addressBookContacts[i - 1]) == 0)
					{
						this.addressBookContacts.RemoveAt(i);
						continue;
					}
				}

				// Each extra address becomes its own row: a copy with the same names is added for
				// Email2 and for Email3, that address passed as the first address argument. A
				// contact with Email1 and Email3 yields two rows; the list is sorted again
				// afterwards.
				List<OutlookContactInfo> tempList = new List<OutlookContactInfo>();
				for (int i = 0; i < addressBookContacts.Count; i++)
				{
					if (!string.IsNullOrEmpty(addressBookContacts[i].Email2))
					{
						tempList.Add(new OutlookContactInfo(this.addressBookContacts[i].Company.ToString(), this.addressBookContacts[i].ForeName, this.addressBookContacts[i].SurName, this.addressBookContacts[i].DisplayName.ToString(), this.addressBookContacts[i].Email2, string.Empty, string.Empty));
					}

					if (!string.IsNullOrEmpty(addressBookContacts[i].Email3))
					{
						tempList.Add(new OutlookContactInfo(this.addressBookContacts[i].Company.ToString(), this.addressBookContacts[i].ForeName, this.addressBookContacts[i].SurName, this.addressBookContacts[i].DisplayName.ToString(), this.addressBookContacts[i].Email3, string.Empty, string.Empty));
					}
				}
				addressBookContacts.AddRange(tempList);
				addressBookContacts.Sort(AddressBookDialog.CompareBySurName);

				this.contacts_listView.DataSource = addressBookContacts;
				// Columns are generated from the bound type, so they can be arranged only once
				// they exist; the three raw address columns are hidden.
				if (contacts_listView.Columns.Count > 0)
				{
					contacts_listView.Columns[Constants.LOADCONTACT_EMAIL3].Visible = false;
					contacts_listView.Columns[Constants.LOADCONTACT_EMAIL2].Visible = false;
					contacts_listView.Columns[Constants.LOADCONTACT_EMAIL1].Visible = false;

					contacts_listView.Columns[Constants.LOADCONTACT_COMPANY].DisplayIndex = 0;
					contacts_listView.Columns[Constants.LOADCONTACT_DISPLAYNAME].DisplayIndex = 1;
					contacts_listView.Columns[Constants.LOADCONTACT_ADDRESS].DisplayIndex = 2;
					contacts_listView.Columns[Constants.LOADCONTACT_SEPARATED_EMAIL1].DisplayIndex = 3;

					contacts_listView.Columns[Constants.LOADCONTACT_SEPARATED_EMAIL1].HeaderText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Name);
					contacts_listView.Columns[Constants.LOADCONTACT_COMPANY].HeaderText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Company).TrimEnd(':');
					contacts_listView.Columns[Constants.LOADCONTACT_DISPLAYNAME].HeaderText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_DisplayAs);
					contacts_listView.Columns[Constants.LOADCONTACT_ADDRESS].HeaderText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Address);
					this.resizeContactJobListView();
				}
			}
		}

		/// <summary>
		/// Splits the grid width into four, e.g. width 654 gives 654 / 4 = 163, minus 5, so 158 per
		/// column, hidden columns included.
		/// </summary>
		private void resizeContactJobListView()
		{
			foreach (DataGridViewColumn column in contacts_listView.Columns)
			{
				//The 5 remove the scroll bar
				column.Width = (contacts_listView.Width / 4) - 5;
			}
		}
		#endregion

		#region methods for events and controls

		/// <summary>
		/// Handler of no_Button, labelled OK. Marks the result OK and appends Email1 of each
		/// selected row; rows with an empty Email1 add nothing.
		/// </summary>
		private void OnAdd(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			foreach (DataGridViewRow row in this.contacts_listView.SelectedRows)
			{
				OutlookContactInfo info = row.DataBoundItem as OutlookContactInfo;

				if (!string.IsNullOrEmpty(info.Email1))
					selectedEmailAddresses.Add(info.Email1);
			}
			this.Close();
		}

		/// <summary>
		/// Handler of the folder combo's SelectedIndexChanged, also called directly; sender must be
		/// a ComboBox. The status count is the number of rows after cleanup and address expansion.
		/// </summary>
		private void OnFillContactsListView(object sender, EventArgs e)
		{
			if (this.cmbContactTemplates.SelectedItem == null || ((ComboBox)sender).SelectedItem == null)
				return;

			Cursor.Current = Cursors.WaitCursor;
			this.FillContactsListView(this.cmbContactTemplates.SelectedItem.ToString(), ((ComboBox)sender).SelectedItem.ToString());

			if (!(this.addressBookContacts == null))
				this.status_strip_text.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Contacts) + ": " + this.addressBookContacts.Count.ToString();
			else
				this.status_strip_text.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Contacts) + ":";

			Cursor.Current = Cursors.Default;
		}

		void CatchAndPaintIndexOfBoldItems(object sender, DrawItemEventArgs e)
		{
			// Index -1 means there is no item to draw, e.g. the empty edit area.
			if (e.Index < 0) return;

			Font useFont = e.Font;
			string myItem = (sender as ComboBox).Items[e.Index].ToString();

			// Both combos share this handler and are told apart by control name; only the stored
			// bold index of each gets a bold copy of the font.
			if ((sender as ComboBox).Name == this.cmbContactTemplates.Name && e.Index == this.indexOfBoldContactTemplate)
				useFont = new Font(useFont, FontStyle.Bold);
			else if ((sender as ComboBox).Name == this.cmbAddressBookFolder.Name && e.Index == this.indexOfBoldAddressBookFolder)
				useFont = new Font(useFont, FontStyle.Bold);

			e.DrawBackground();
			e.Graphics.DrawString(myItem, useFont, new SolidBrush(e.ForeColor), e.Bounds);
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Filters the list last loaded and returns before the first load. Empty text rebinds that
		/// same list instance; otherwise matches are copied and sorted with the contacts' own
		/// comparison rather than by surname. Exceptions go to a message box.
		/// </summary>
		private void OnFilterAddressBook(object sender, EventArgs e)
		{
			if (this.addressBookContacts == null)
				return;


			try
			{
				if (this.FilteringTextBox1.Text.Length == 0 && this.addressBookContacts.Count > 0)
				{
					this.filteredAddressBookContacts = this.addressBookContacts;
					this.contacts_listView.DataSource = this.filteredAddressBookContacts;
					this.status_strip_text.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Contacts) + ": " + this.filteredAddressBookContacts.Count.ToString();
				}
				else
				{
					IEnumerable<OutlookContactInfo> enumerable = this.addressBookContacts.FindAll(ContactsIWant);
					this.filteredAddressBookContacts = new List<OutlookContactInfo>();
					this.filteredAddressBookContacts.AddRange(enumerable);
					this.filteredAddressBookContacts.Sort();
					this.contacts_listView.DataSource = this.filteredAddressBookContacts;
					this.status_strip_text.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Contacts) + ": " + this.filteredAddressBookContacts.Count.ToString();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Case-insensitive substring match over company, surname, Email1 and display name joined
		/// without separators, so a match can span fields: company Acme and surname Smith give
		/// "acmesmith", which contains "mesm".
		/// </summary>
		private bool ContactsIWant(OutlookContactInfo contact)
		{
			return string.Concat(new object[] { contact.Company, contact.SurName, contact.Email1, contact.DisplayName }).ToLower().Contains(this.FilteringTextBox1.Text.ToLower());
		}
		#endregion
		#endregion

		#region non generated methods and events
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Comparison for List.Sort: a null on either side counts as equal; otherwise surnames are
		/// ordered by string.CompareTo, which follows the current culture.
		/// </summary>
		static int CompareBySurName(OutlookContactInfo first, OutlookContactInfo second)
		{
			if (first == null || second == null)
				return 0;

			return first.SurName.CompareTo(second.SurName);
		}

		#endregion

		#region Generated methods and controlls

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button no_Button;
		/// <summary>
		/// Labelled Close and translated to Cancel on load; closes with DialogResult.Cancel and
		/// becomes the CancelButton.
		/// </summary>
		private System.Windows.Forms.Button add_Button;
		private System.Windows.Forms.DataGridView contacts_listView;
		private System.Windows.Forms.ComboBox cmbContactTemplates;
		private System.Windows.Forms.ComboBox cmbAddressBookFolder;
		private System.Windows.Forms.TextBox FilteringTextBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.StatusStrip status_strip;
		private System.Windows.Forms.ToolStripStatusLabel status_strip_text;

		/// <summary>
		/// Both combos are sorted and owner-drawn. The Load handler translates the texts, sets the
		/// accept and cancel buttons, then fills the template combo, which starts the whole loading
		/// chain before the filter box gets focus.
		/// </summary>
		private void InitializeComponent()
		{
			//
			//Components
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddressBookDialog));
			this.no_Button = new System.Windows.Forms.Button();
			this.add_Button = new System.Windows.Forms.Button();
			this.contacts_listView = new System.Windows.Forms.DataGridView();
			this.cmbContactTemplates = new System.Windows.Forms.ComboBox();
			this.cmbAddressBookFolder = new System.Windows.Forms.ComboBox();
			this.FilteringTextBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.status_strip = new System.Windows.Forms.StatusStrip();
			this.status_strip_text = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(this.contacts_listView)).BeginInit();
			this.status_strip.SuspendLayout();
			this.SuspendLayout();
			// 
			// no_Button
			// 
			this.no_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.no_Button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.no_Button.Location = new System.Drawing.Point(591, 352);
			this.no_Button.Name = "no_Button";
			this.no_Button.Size = new System.Drawing.Size(75, 23);
			this.no_Button.TabIndex = 0;
			this.no_Button.Text = "&OK";
			this.no_Button.UseVisualStyleBackColor = true;
			this.no_Button.Click += new System.EventHandler(this.OnAdd);
			// 
			// add_Button
			// 
			this.add_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.add_Button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.add_Button.Location = new System.Drawing.Point(12, 352);
			this.add_Button.Name = "add_Button";
			this.add_Button.Size = new System.Drawing.Size(75, 23);
			this.add_Button.TabIndex = 1;
			this.add_Button.Text = "&Close";
			this.add_Button.UseVisualStyleBackColor = true;
			this.add_Button.Click += delegate(object sender, EventArgs e)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			};
			// 
			// contacts_listView
			// 
			this.contacts_listView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.contacts_listView.BackgroundColor = System.Drawing.Color.White;
			this.contacts_listView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this.contacts_listView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.contacts_listView.Location = new System.Drawing.Point(12, 110);
			this.contacts_listView.Name = "contacts_listView";
			this.contacts_listView.ReadOnly = true;
			this.contacts_listView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.contacts_listView.RowHeadersVisible = false;
			this.contacts_listView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.contacts_listView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.contacts_listView.Size = new System.Drawing.Size(654, 230);
			this.contacts_listView.TabIndex = 2;
			this.contacts_listView.Resize += delegate(object sender, EventArgs e)
			{
				resizeContactJobListView();
			};
			// 
			// cmbProfiles
			// 
			this.cmbContactTemplates.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbContactTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbContactTemplates.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbContactTemplates.FormattingEnabled = true;
			this.cmbContactTemplates.Location = new System.Drawing.Point(12, 30);
			this.cmbContactTemplates.MaxDropDownItems = 10;
			this.cmbContactTemplates.Name = "cmbProfiles";
			this.cmbContactTemplates.Size = new System.Drawing.Size(254, 21);
			this.cmbContactTemplates.Sorted = true;
			this.cmbContactTemplates.TabIndex = 3;
			this.cmbContactTemplates.DrawItem += new DrawItemEventHandler(CatchAndPaintIndexOfBoldItems);
	
			this.cmbContactTemplates.SelectedIndexChanged += delegate(Object o, EventArgs a) 
			{
				this.UpdateAddressBookFolderComboBox(((ComboBox)o).SelectedItem.ToString());
			};
			// 
			// cmbAddressBookFolders
			// 
			this.cmbAddressBookFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbAddressBookFolder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbAddressBookFolder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAddressBookFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbAddressBookFolder.FormattingEnabled = true;
			this.cmbAddressBookFolder.Location = new System.Drawing.Point(276, 30);
			this.cmbAddressBookFolder.Name = "cmbAddressBookFolders";
			this.cmbAddressBookFolder.Size = new System.Drawing.Size(390, 21);
			this.cmbAddressBookFolder.Sorted = true;
			this.cmbAddressBookFolder.TabIndex = 4;
			this.cmbAddressBookFolder.DrawItem += new DrawItemEventHandler(CatchAndPaintIndexOfBoldItems);
			this.cmbAddressBookFolder.SelectedIndexChanged += new EventHandler(OnFillContactsListView);
			// 
			// FilteringTextBox
			// 
			this.FilteringTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.FilteringTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.FilteringTextBox1.Location = new System.Drawing.Point(276, 64);
			this.FilteringTextBox1.Multiline = true;
			this.FilteringTextBox1.Name = "FilteringTextBox";
			this.FilteringTextBox1.Size = new System.Drawing.Size(390, 21);
			this.FilteringTextBox1.TabIndex = 5;
			this.FilteringTextBox1.TextChanged += new System.EventHandler(this.OnFilterAddressBook);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(208, 68);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(51, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Filter:";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(273, 14);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(89, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Address Book";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(9, 14);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(95, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Contact Template";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(9, 94);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(188, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Contacts with email addressess:";
			// 
			// statusStrip
			// 
			this.status_strip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.status_strip_text});
			this.status_strip.Location = new System.Drawing.Point(0, 384);
			this.status_strip.Name = "statusStrip";
			this.status_strip.Size = new System.Drawing.Size(678, 22);
			this.status_strip.TabIndex = 10;
			this.status_strip.Text = "statusStrip";
			// 
			// toolStripStatusLabel1
			// 
			this.status_strip_text.BackColor = System.Drawing.Color.Transparent;
			this.status_strip_text.Name = "toolStripStatusLabel1";
			this.status_strip_text.Size = new System.Drawing.Size(118, 17);
			this.status_strip_text.Text = "toolStripStatusLabel1";
			// 
			// AddressBookDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(678, 406);
			this.Controls.Add(this.status_strip);
			this.Controls.Add(this.FilteringTextBox1);
			this.Controls.Add(this.cmbAddressBookFolder);
			this.Controls.Add(this.cmbContactTemplates);
			this.Controls.Add(this.contacts_listView);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.add_Button);
			this.Controls.Add(this.no_Button);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(686, 440);
			this.Name = "AddressBookDialog";
			this.ShowInTaskbar = false;
			this.Text = "AddressBookDialog";
			this.Load += delegate(object sender, EventArgs e)
					 {
						 this.add_Button.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.b_Cancel);
						 this.no_Button.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.b_OK);
						 label2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.cb_AddressBookFolder) + ":";

						 this.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.cb_AddressBookFolder);
						 label3.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.cb_ContactsProfile) + ":";
						 label1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.cb_Filter) + ":";
						 label4.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.cb_EMailAdresses) + ":";
						 status_strip_text.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.c_Contacts) + ": ";
						 this.CancelButton = add_Button;
						 this.AcceptButton = no_Button;
						 this.InitializeContactTemplatesComboBox();

						 this.FilteringTextBox1.Focus();
						 this.FilteringTextBox1.Select();

					 };
			((System.ComponentModel.ISupportInitialize)(this.contacts_listView)).EndInit();
			this.status_strip.ResumeLayout(false);
			this.status_strip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}



		#endregion
	}
}
