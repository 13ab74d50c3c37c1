/*
 * Each method sets up one wizard page by filling the shared lblMsg label and picW picture box,
 * then recording that page in currentPage so the rest of the dialog knows which page is showing.
 * Message text comes from GUIInterface's language lookup by LanguageKeys key, sometimes joined
 * with values from m_WizardGlobals such as cbi.Name. The page image mostly depends on the network
 * type. Building the final page also empties six shared lists, and building the path page resets
 * path-related state on m_WizardGlobals.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using q = T1_Diag.StringEncrypter;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA
{
	public partial class WizardDialog : System.Windows.Forms.Form
	{
		private void BuildFinalPage()
		{
			// Only a Primary network gets the server wording; every other type, Secondary
			// included, takes the client branch.
			if (m_WizardGlobals.cbi.Type == NetworkType.Primary)
			{
				picW.Image = new Bitmap(GetType(), q.dy(-85651014));
				// The name passes through FitStringToSize with 9 before it joins the message.
				lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.server_setup_complete) 
					+ q.dy(-85650960)
					+ GuiUtilities.FitStringToSize(m_WizardGlobals.cbi.Name, 9)
					+ q.dy(-85617873);
			}
			else
			{
				picW.Image = new Bitmap(GetType(), q.dy(-85651082));
                lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.client_setup_complete) 
					+ q.dy(-85650960)
					+ GuiUtilities.FitStringToSize(m_WizardGlobals.cbi.Name, 9)
					+ q.dy(-85617873);
			}

			// Swapping in new empty ArrayLists drops anything the six shared lists held from
			// earlier steps.
			m_WizardGlobals.cbq = new ArrayList();
			m_WizardGlobals.cbj = new ArrayList();
			m_WizardGlobals.cbm = new ArrayList();
			m_WizardGlobals.cbn = new ArrayList();
            m_WizardGlobals.cbo = new ArrayList();
            m_WizardGlobals.cbp = new ArrayList();

			this.currentPage = DialogPages.FinalPage;
		}
		
		private void BuildCreateGroupPage()
		{
            lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Deb_Create_Server_Group) 
				+ q.dy(-85608019)
				+ GUIInterface.Instance.GetProductName();
			// All three create-group pages use the same image; only their text and currentPage
			// differ.
			picW.Image = new Bitmap(GetType(), q.dy(-85649909));
			this.currentPage = DialogPages.CreateGroupPage;
		}

		private void BuildCreateGroupPage2()
		{
			lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Wiz_Server_Setup_Confirm);
			picW.Image = new Bitmap(GetType(), q.dy(-85649909));
			this.currentPage = DialogPages.CreateGroupPage2;
		}

        private void BuildCreateGroupPage3()
        {
            lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.server_setup_processing);
            picW.Image = new Bitmap(GetType(), q.dy(-85649909));
            this.currentPage = DialogPages.CreateGroupPage3;
        }

		private void BuildConnectGroupPage2()
		{
			lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Wiz_Join_Group);
			lblMsg.Text = string.Empty;
			picW.Visible = false;
			currentPage = DialogPages.ConnectGroupPage2;
		}
        private void BuildConnectGroupPage3()
        {
			// The label moves to 16,16 and the picture is hidden; no method here puts either back.
			lblMsg.Location = new System.Drawing.Point(16, 16);
            lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.server_setup_processing);
            picW.Visible = false;
			currentPage = DialogPages.ConnectGroupPage3;
        }

        private void BuildConnectGroupPage4()
		{
            // Replace fills a placeholder in the translated text with cbi.Name; if the translation
            // lacks it, the text stays unchanged.
            lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Deb_Join_Server)
				.Replace(q.dy(-85604118), m_WizardGlobals.cbi.Name);
			picW.Image = new Bitmap(GetType(), q.dy(-85651014));
			this.currentPage = DialogPages.ConnectGroupPage4;
		}

        private void BuildJoinGroupPage()
		{
			lblMsg.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Wiz_Server_At_Physical_Location)
				.Replace(q.dy(-85649867), m_WizardGlobals.cbt);

			// The image here follows cbs rather than cbi.Type: Secondary gets one image, any other
			// value the other.
			if (m_WizardGlobals.cbs == NetworkType.Secondary)
				picW.Image = new Bitmap(GetType(), q.dy(-85651082));
			else
				picW.Image = new Bitmap(GetType(), q.dy(-85651014));
			
			this.currentPage = DialogPages.JoinGroupPage;
		}
		
		private void BuildPathPage()
		{
			picW.Image = new Bitmap(GetType(), q.dy(-85651082));

			m_pathObj.path = m_WizardGlobals.cbi.FSPath;

			m_WizardGlobals.cby = 0;
			m_WizardGlobals.cbz = false;
			// The folder size is read again each time this page is built and stored as a long on
			// cbi.
			m_WizardGlobals.cbi.CurrentSFolderSize = Convert.ToInt64(DiskData.GetCurrentDirectorySize(m_WizardGlobals.cbi.FSPath));
			m_WizardGlobals.cca = WaitTimerState.PathPage;
			
			string backupMsg = string.Empty;
			// The Storage role gets the storage prompt; every other role gets the backup prompt.
			if (m_WizardGlobals.cbi.Role == Role.Storage)
				backupMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Message_Chose_Storage_Path);
			else
				backupMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Message_Chose_Backup_Path);

			// This name is fitted to 20, wider than the 9 used on the final page.
			lblMsg.Text = backupMsg + q.dy(-85620199)
				+ GuiUtilities.FitStringToSize(m_WizardGlobals.cbi.Name, 20);
			
			this.currentPage = DialogPages.PathPage;
		}
	}
}
