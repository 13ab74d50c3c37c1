/*
 * Event handlers for the wizard's invite, join, folder-creation, license-activation and success
 * pages, all in one partial form class that shares wizdata_, outlookJoin_, lastErrorId_ and
 * CurrentPage. DlgCollectRecipients reads the recipient panel and rejects bad or repeated
 * addresses. It then checks the peer limit, invites through GUIInterface and chooses the next
 * page. DlgAddNetProgress runs one OL invite, expand or join operation picked by
 * dropboxOperationType, and maps the result and the abort flags to a result page.
 * DlgLicenseActivate falls back to AskFor32or64Bit, which builds a small modal dialog with link
 * labels that open license URLs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BELDADEX;
using SYDERAInterface;

using BELVITOR;

namespace SYDERA
{
  public partial class WizardDialog : Form
  {
    //-----------------------------------------------------------------------------------
    private void DlgCollectRecipients(ControlAnyInviteOthers c)
    //-----------------------------------------------------------------------------------
    {
      // bBadMail blocks the limit check and the invite call once set. bDuplicates only picks the
      // duplicate message. bMaxUsers is set when an invite call returns anything but NO_ERROR.
      bool bMaxUsers = false;
      bool bBadMail = false;
      bool bDuplicates = false;

      StringBuilder sbDuplicates = new StringBuilder();
      // A fresh list on each pass, so role indices from an earlier pass cannot open email windows
      // again.
      wizdata_.invitedRecipientRoleIndices = new ArrayList();

      // The list is emptied before collection. Personal and free licenses skip collection, so for
      // them the list stays empty here.
      if (c.ckDoNotInviteAnyRecip.Checked)
      {
        wizdata_.InvitedEmails.Clear();
      }

      // Personal and free licenses skip collection and the duplicate check, and go on to the limit
      // check with whatever InvitedEmails already holds.
      if (!GUIInterface.Instance.License.IsPersonal && !GUIInterface.Instance.License.IsFree)
      {
        // CollectRecipients fills the four lists by reference. A false return marks a bad address,
        // which stops the duplicate scan and every later step.
        bBadMail = !c.CollectRecipients(ref wizdata_.InvitedEmails, ref wizdata_.invitedRecipientEmails_noinvites,
                                        ref wizdata_.invitedRecipientRoles, ref wizdata_.invitedRecipientRoleIndices);

        // Each index found in invitedRecipientRoleIndices opens an email window for the address at
        // that position. The ArrayList matches boxed ints by value. A failure is logged and the
        // loop goes on.
        for (int i = 0; i < wizdata_.InvitedEmails.Count; i++)
        {
          if (wizdata_.invitedRecipientRoleIndices.Contains(i))
          {
            try
            {
              MiscIO.OpenEmailWindow(wizdata_.InvitedEmails[i].ToString(),
                                     GUIInterface.Instance.Language.TransMsg(LanguageKeys.invite_email_subject));
            }
            catch (Exception ex)
            {
              GUIInterface.Instance.WriteLog("DlgCollectRecipients: " + ex.ToString(), true);
            }
          }
        }

        // collect recipients
        if (!bBadMail)
        {
          // Cleared so addresses reported on an earlier pass are not reported again.
          wizdata_.duplicates.Clear();
          // Each non-empty email box is compared with every email box, itself included, so count
          // reaches 2 only when a second box holds the same text. Example: boxes "a", "b", "a".
          // For the first "a", the box itself gives count 1 and the third box gives 2, so "a" is
          // recorded. The match is exact and case-sensitive.
          foreach (Control quickMe in c.pnlRecipients.Controls)
          {
            int count = 0;
            // Only controls whose type name ends in TextBox and whose names are Email or start
            // with Email_ take part.
            if (quickMe.GetType().Name.EndsWith("TextBox") && quickMe.Text.Length > 0)
            {
              if (quickMe.Name == "Email" || quickMe.Name.StartsWith("Email_"))
              {
                // Every non-empty email box is added to wizdata_.dlgEmails once, whether or not it later
                // turns out to be a duplicate.
                if (!wizdata_.dlgEmails.Contains(quickMe.Text) && quickMe.Text != null && quickMe.Text.Length > 0)
                  wizdata_.dlgEmails.Add(quickMe.Text);
                foreach (Control dupMe in c.pnlRecipients.Controls)
                {
                  if (dupMe.GetType().Name.EndsWith("TextBox") && dupMe.Text.Length > 0)
                  {
                    if (dupMe.Name == "Email" || dupMe.Name.StartsWith("Email_"))
                    {
                      if (dupMe.Text.Equals(quickMe.Text))
                      {
                        // Once an address is already in wizdata_.duplicates it is no longer counted, so
                        // each duplicated address is reported only once, however many boxes repeat
                        // it.
                        if (!wizdata_.duplicates.Contains(quickMe.Text))
                        {
                          count++;
                          if (count > 1)
                          {
                            if (!wizdata_.duplicates.Contains(dupMe.Text))
                              wizdata_.duplicates.Add(dupMe.Text);

                            bDuplicates = true;
                            bBadMail = true;
                            // Leaves only the inner loop. The outer loop goes on to the next box.
                            break;    // Break to next control, since duplicates have been found
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Example: MaxOLPeers 5, NotMobilePeersOfOLNetwork returns 3, and three addresses are
      // invited. 3 + 3 = 6 > 5, so the warning shows and nothing is invited. A return of -1 skips
      // the check.
      if (!bBadMail)
      {
        // check if max. user number could be exceeded:
        int notMobilePeers = 0;
        if (wizdata_.InvitedEmails != null)
        {
          if (wizdata_.InviterNetwork.Type == NetworkType.OLNetDefault)
          {
            notMobilePeers = GUIInterface.Instance.License.NotMobilePeersOfOLNetwork(wizdata_.InviterNetwork.ID);
            if (notMobilePeers != -1 && (notMobilePeers + wizdata_.InvitedEmails.Count) > GUIInterface.Instance.License.MaxOLPeers)
            {
              string message1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.max_olusers);
              // The message shows the limit and the current peer count, not the number being
              // invited.
              message1 = message1.Replace(SNTransString.MAXIMUM, GUIInterface.Instance.License.MaxOLPeers.ToString());
              message1 = message1.Replace(SNTransString.USERS, notMobilePeers.ToString());
              MessageBox.Show(this, message1, GUIInterface.Instance.Language.TransMsg(LanguageKeys.dlg_title),
                              MessageBoxButtons.OK, MessageBoxIcon.Warning);
              bBadMail = true;
            }
          }
          else
          {
            notMobilePeers = GUIInterface.Instance.License.NotMobilePeersOfFSNetwork(wizdata_.InviterNetwork.ID);
            if (notMobilePeers != -1 && (notMobilePeers + wizdata_.InvitedEmails.Count) > GUIInterface.Instance.License.MaxFSPeers)
            {
              string message1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.max_fsusers);
              message1 = message1.Replace(SNTransString.MAXIMUM, GUIInterface.Instance.License.MaxFSPeers.ToString());
              message1 = message1.Replace(SNTransString.USERS, notMobilePeers.ToString());
              MessageBox.Show(this, message1, GUIInterface.Instance.Language.TransMsg(LanguageKeys.dlg_title),
                              MessageBoxButtons.OK, MessageBoxIcon.Warning);
              bBadMail = true;
            }
          }
        }
      }

      if (!bBadMail && wizdata_.InvitedEmails != null)
      {
        if (wizdata_.InviterNetwork.Type == NetworkType.OLNetDefault)
        {
          // 1. invite user to OL network
          outlookJoin_.needExport = GUIInterface.Instance.InviteUsersNeedExport(wizdata_.InviterNetwork.ID);
          if ( !outlookJoin_.needExport)
          {
            // Any error code sets bMaxUsers. Only the licensed-peers code gets the detailed report
            // below, and other codes lead to the failure page. olInvitedUsers is not reset here,
            // so it holds whatever list DlgAddNetProgress or an earlier pass left.
            lastErrorId_ = GUIInterface.Instance.InviteUsersToOLIntegratedNetwork(wizdata_.InviterNetwork.ID, wizdata_.InvitedEmails, wizdata_.invitedRecipientEmails_noinvites, wizdata_.olInvitedUsers, this);
            if (lastErrorId_ != ErrorIO.ID.NO_ERROR)
              bMaxUsers = true;

            if (wizdata_.olInvitedUsers != null && wizdata_.olInvitedUsers.Count > 0)
            {
              // The outer loop walks a copy, so entries can be removed from
              // wizdata_.InvitedEmails while wizdata_.olInvitedUsers is being read. Whatever remains
              // afterwards is the set that the limit-exceeded message lists as not invited.
              ArrayList inviteReceivers = new ArrayList(wizdata_.olInvitedUsers);
              foreach (string user in inviteReceivers)
                foreach (string olUser in wizdata_.olInvitedUsers)
                  if (user.Equals(olUser))
                    wizdata_.InvitedEmails.Remove(user);
            }
          }
        }
        else
        {
          // invite user to FS network
          lastErrorId_ = GUIInterface.Instance.InviteUsersToFSNetwork(wizdata_.InviterNetwork.ID, wizdata_.InvitedEmails, wizdata_.invitedRecipientEmails_noinvites, wizdata_.olInvitedUsers);
          if (lastErrorId_ != ErrorIO.ID.NO_ERROR)
            bMaxUsers = true;

          if (wizdata_.olInvitedUsers != null && wizdata_.olInvitedUsers.Count > 0)
          {
            // Each entry of olInvitedUsers is removed from InvitedEmails. ArrayList.Remove drops
            // only the first matching occurrence.
            ArrayList inviteReceivers = new ArrayList(wizdata_.olInvitedUsers);
            foreach (string user in inviteReceivers)
              foreach (string olUser in wizdata_.olInvitedUsers)
                if (user.Equals(olUser))
                  wizdata_.InvitedEmails.Remove(user);
          }
        }
      }
      // Reached only when no address problem, limit warning or invite error occurred.
      if (!bBadMail && !bMaxUsers)
      {
        if (wizdata_.InviterNetwork.Type == NetworkType.OLNetDefault)
        {
          
          // When an export is needed, the invite call above was skipped, so lastErrorId_ and bMaxUsers
          // still reflect nothing from this pass.
          if (outlookJoin_.needExport)
          {
            // Personal and free licenses return here without recording a statistic and without
            // navigating, so the wizard stays on its current page.
            if (GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree)
              return;
            CurrentPage = local.DlgAddNetExport;
          }
          else
          {
            CurrentPage = local.Success;
          }
          // The OL success statistic is recorded for both the export page and the success page.
          GUIInterface.Instance.InsertStat(SharedStats.UX_USER_INV_OL, SharedStats.SUCCESS);
          GUIInterface.Instance.SaveStats();
        }
        else
        {
          CurrentPage = local.Success;
          GUIInterface.Instance.InsertStat(SharedStats.UX_USER_INV_FS, SharedStats.SUCCESS);
          GUIInterface.Instance.SaveStats();
        }
      }
      else if (bMaxUsers)
      {
        // Only this error gets the two-part report: the users in wizdata_.olInvitedUsers under the error
        // text, then the remaining addresses under the invitee text. Any other invite error goes
        // to the failure page.
        if (lastErrorId_ == ErrorIO.ID.LICENSEDPEERS_PER_FS_NETWORK_EXCEEDED)
        {
          // errTxt collects the addresses left in InvitedEmails, and warning collects the
          // olInvitedUsers entries.
          string errTxt = string.Empty;
          string warning = string.Empty;

          foreach (string item in wizdata_.InvitedEmails)
          {
            // Addresses still left in wizdata_.InvitedEmails after the removal above are listed
            // here.
            errTxt += item + SNTransString.NewLine;
          }

          foreach(string item in wizdata_.olInvitedUsers)
          {
            warning += item + SNTransString.NewLine;
          }

          string baseMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.err_5013);
          string errMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.invitee_success);

          string finalMsg = string.Empty;

          // Example: olInvitedUsers ["x"], leftover ["y"]. The message is the err_5013 text, then
          // "x", then the invitee_success text, then "y". With no leftovers the second part is
          // omitted.
          finalMsg = baseMsg + SNTransString.NewLine + warning;

          if (errTxt.Length > 0)
          {
            finalMsg += SNTransString.NewLine + errMsg + SNTransString.NewLine + errTxt;
          }


          MessageBox.Show(finalMsg, GUIInterface.Instance.Language.TransMsg(LanguageKeys.dlg_title),
                      MessageBoxButtons.OK, MessageBoxIcon.Warning);

          CurrentPage = local.DlgAddNetNoSuccess;
        }
        else
        {
          // Failure statistics are split by network type, like the success ones.
          CurrentPage = local.Failure;
          if (wizdata_.InviterNetwork.Type == NetworkType.OLNetDefault)
            GUIInterface.Instance.InsertStat(SharedStats.UX_USER_INV_OL, SharedStats.FAILED);
          else
            GUIInterface.Instance.InsertStat(SharedStats.UX_USER_INV_FS, SharedStats.FAILED);
          GUIInterface.Instance.SaveStats();
        }
      }
      else if (bDuplicates)
      {
        // The same_email text is followed by each recorded duplicate on its own line. Each
        // duplicated address appears once.
        string message1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.same_email);
        foreach (String quickMe in wizdata_.duplicates)
        {
          sbDuplicates.Append(quickMe + SNTransString.NewLine);
        }
        message1 += SNTransString.NewLine + sbDuplicates;
        MessageBox.Show(message1, GUIInterface.Instance.Language.TransMsg(LanguageKeys.dlg_title),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
        CurrentPage = local.DlgAddNetNoSuccess;
      }
      // NavigateTolocal runs on every path. When bBadMail was set by a bad address or the user limit,
      // CurrentPage still holds its earlier value.
      NavigateTolocal(CurrentPage);
    }

    //-----------------------------------------------------------------------------------
    private void DlgAddNetProgress()
    //------------------------------------------------------------------------------------
    {
      bool failed = false;
      // A new list on each run, so users returned by an earlier invite are not mixed in.
      wizdata_.olInvitedUsers = new ArrayList();
      (parentForm_ as MainDialog).Cursor = Cursors.WaitCursor;
      try
      {

        if (dropboxOperationType == OperationType.InviteOLNetwork || dropboxOperationType == OperationType.InviteOLNetworkFile)
        {
          lastErrorId_ = GUIInterface.Instance.InviteUsersToOLIntegratedNetwork(wizdata_.InviterNetwork.ID,
                                                                        wizdata_.InvitedEmails,
                                                                        wizdata_.invitedRecipientEmails_noinvites,
                                                                        wizdata_.olInvitedUsers,
                                                                        this);
          // Only the numeric code 128 counts as failed here. Every other returned code, NO_ERROR
          // included, takes the success path and records a success statistic.
          if ((int)lastErrorId_ == 128)
            failed = true;

          if (!failed)
          {
            GUIInterface.Instance.InsertStat(SharedStats.UX_OLNW_INVITE, SharedStats.SUCCESS);
            GUIInterface.Instance.SaveStats();
          }
          else
          {
            GUIInterface.Instance.InsertStat(SharedStats.UX_OLNW_INVITE, SharedStats.FAILED);
            GUIInterface.Instance.SaveStats();
          }
        }
        // The three operation checks test distinct values, so at most one branch runs. If none
        // matches, failed stays false and the success page is shown.
        if (dropboxOperationType == OperationType.InviteOLExpanded)
        {
          // InvitedEmails is rebuilt from the network's peers. Only the peer whose address exactly
          // equals the current user's address is left out.
          wizdata_.InvitedEmails = new ArrayList();
          foreach (BELDADEX.GuiCacheNetworkPeer peer in wizdata_.InviterNetwork.Peers)
          {
            if (peer.UserEmail != GUIInterface.Instance.GetUserEmail())
              wizdata_.InvitedEmails.Add(peer.UserEmail);
          }

          // The expand call returns a bool, not an error id, so lastErrorId_ is left unchanged on
          // this path.
          failed = !GUIInterface.Instance.InviteUsersToOLExpandedNetwork(wizdata_.InviterNetwork.ID, wizdata_.InvitedEmails, outlookJoin_.XmlTagData, this);
          if (!failed)
          {
            GUIInterface.Instance.InsertStat(SharedStats.UX_OLNW_EXPAND, SharedStats.SUCCESS);
            GUIInterface.Instance.SaveStats();
          }
          else
          {
            GUIInterface.Instance.InsertStat(SharedStats.UX_OLNW_EXPAND, SharedStats.FAILED);
            GUIInterface.Instance.SaveStats();
          }
        }
        if (dropboxOperationType == OperationType.JoinOLNetwork || dropboxOperationType == OperationType.JoinOLNetworkFile)
        {
          // Joining uses the profile, tag data and folder flag already held in outlookJoin_.
          failed = !GUIInterface.Instance.JoinOLIntegratedNetwork(wizdata_.InviterNetwork.ID, outlookJoin_.Profile, 
                                                                  outlookJoin_.TagStorePeerData, outlookJoin_.FolderExisted, this);
          if (!failed)
          {
            GUIInterface.Instance.InsertStat(SharedStats.UX_OLNW_JOIN, SharedStats.SUCCESS);
            GUIInterface.Instance.SaveStats();
          }
          else
          {
            GUIInterface.Instance.InsertStat(SharedStats.UX_OLNW_JOIN, SharedStats.FAILED);
            GUIInterface.Instance.SaveStats();
          }
        }

        if (failed)
        {
          // AbortedByUser is checked before UninvitedDuringImport. Each flag is cleared after
          // navigating so it cannot affect the next run.
          if (GUIInterface.Instance.AbortedByUser)
          {
            CurrentPage = local.DlgAddNetAborted;
            NavigateTolocal(CurrentPage);
            GUIInterface.Instance.AbortedByUser = false;
          }
          else if (GUIInterface.Instance.UninvitedDuringImport)
          {
            CurrentPage = local.DlgAddNetNotExchanged;
            NavigateTolocal(CurrentPage);
            GUIInterface.Instance.UninvitedDuringImport = false;
          }
          else
          {
            CurrentPage = local.Failure;
            NavigateTolocal(CurrentPage);
          }
        }
        else
        {
          CurrentPage = local.Success;
          NavigateTolocal(CurrentPage);
        }
      }
      catch (Exception IOex)
      {
        // On an exception, no page change happens, and the wait cursor is still restored in
        // finally.
        GUIInterface.Instance.WriteLog("DlgAddNetProgress: " + IOex.ToString(), true);
      }
      finally
      {
        (parentForm_ as MainDialog).Cursor = Cursors.Default;
      }

    }

    //-----------------------------------------------------------------------------------
    private void DlgCreateFolder(ControlCreateFolder c)
    //-----------------------------------------------------------------------------------
    {
      string folderName = c.txtFolderName.Text;
      string folderProfile = wizdata_.InviterNetwork.Profile;
      // The network id comes from the item selected in the control, not from
      // wizdata_.InviterNetwork, although the profile does.
      string networkID = c.selItem.strID;
      string folderType = string.Empty;
      string folderRoot = string.Empty;
      // The index order must match the item order in comboFolderType. An index outside 0 to 4 leaves
      // folderType empty.
      switch (c.comboFolderType.SelectedIndex)
      {
        case 0:
          folderType = RAConstants.STRING_OLADMIN;
          break;
        case 1:
          folderType = RAConstants.STRING_OLFOLDER;
          break;
        case 2:
          folderType = RAConstants.STRING_OLPRIV;
          break;
        case 3:
          folderType = RAConstants.STRING_OLPRIVT;
          break;
        case 4:
          folderType = RAConstants.STRING_OLPUBLIC;
          break;
      }
      // Trailing backslashes are trimmed before the path is joined with BackSlash and the folder
      // name. Without a selected root folder, folderRoot stays empty.
      if (c.selRootFolder != null)
      {
        folderRoot = c.selRootFolder.FolderPath.TrimEnd(new char[] {'\\'} );
      }
      string exFolderName = string.Empty;
      // The existence check runs first. If the folder is found, only a warning is shown and
      // nothing is created.
      if (GUIInterface.Instance.ExistsOLFolder(folderProfile, networkID, folderRoot + SNTransString.BackSlash + folderName, out exFolderName))
      {
        MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.ol_folder_exists), GUIInterface.Instance.Language.TransMsg(LanguageKeys.dlg_title),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else if (!GUIInterface.Instance.CreateOLFolder(folderName, folderProfile, networkID, folderRoot, folderType))
      {
        // A failed creation is both logged and shown. Neither branch of this method changes the
        // page.
        string errMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.err_ole);
        GUIInterface.Instance.WriteLog(errMsg, true);
        MessageBox.Show(errMsg, GUIInterface.Instance.Language.TransMsg(LanguageKeys.dlg_title),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    //-----------------------------------------------------------------------------------
    private void DlgLicenseActivate(ControlLicenseActivate c)
    //------------------------------------------------------------------------------------
    {
      ErrorIO.ID err = GUIInterface.Instance.ActivateLicense(c.licenseTextBox.Text);
      if(err != ErrorIO.ID.NO_ERROR)
      {
        // Code 134 opens the edition dialog instead of the standard error message.
        if ((int)err == 134)
        {
          // License invalid Edition path
          AskFor32or64Bit();
        }
        else
        {
          // Other errors show the translated text for the code and put focus back in the key box
          // so the user can correct it.
          MessageBox.Show(GUIInterface.Instance.Language.TransMsg(ErrorIO.GetErrorTxt(err)), GUIInterface.Instance.Language.TransMsg(LanguageKeys.dlg_title),
                          MessageBoxButtons.OK, MessageBoxIcon.Warning);
          c.licenseTextBox.Focus();
        }
      }
      else
      {
        (parentForm_ as MainDialog).RefreshLicenseInformation();

        CurrentPage = local.Success;
        NavigateTolocal(CurrentPage);
      }
    }

    ///<summary>
    /// If auto-detect not worked, prompt user for 32 or 64 Bit
    ///</summary>
    //-----------------------------------------------------------------------------------
    private void AskFor32or64Bit()
    //-----------------------------------------------------------------------------------
    {
      try
      {
        // Only the text before the first " (" is kept. Example: "Name (extra)" becomes "Name". A
        // match at index 0 or no match leaves the text whole.
        string langMsg = GUIInterface.Instance.License.WrongEdition;
        int length = langMsg.IndexOf(" (");
        if (length > 0)
        {
          langMsg = langMsg.Substring(0, length).Trim();
        }

        dlgAsk32or64.Text = SNTransString.SPLASH_TEXT;
        dlgAsk32or64.ShowIcon = false;
        dlgAsk32or64.ControlBox = false;
        dlgAsk32or64.FormBorderStyle = FormBorderStyle.FixedToolWindow;
        dlgAsk32or64.TopLevel = true;
        dlgAsk32or64.TopMost = true;
        dlgAsk32or64.StartPosition = FormStartPosition.CenterScreen;
        dlgAsk32or64.ClientSize = new Size(523, 203);
        // Width and Height are read after ClientSize is set, so minimum and maximum both equal the
        // full window size and the dialog cannot be resized.
        dlgAsk32or64.MinimumSize = new Size(dlgAsk32or64.Width, dlgAsk32or64.Height);
        dlgAsk32or64.MaximumSize = new Size(dlgAsk32or64.Width, dlgAsk32or64.Height);

        Label label = new Label();
        label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        label.Location = new Point(34, 20);
        label.Size = new Size(486, 28);
        label.AutoSize = false;
        label.Visible = true;
        // The EDITIONTYPE placeholder is replaced with the shortened edition text in quotes.
        label.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.AskFor32or64BitMsg).Replace(SNTransString.EDITIONTYPE, SNTransString.QUOTE + langMsg + SNTransString.QUOTE);
        dlgAsk32or64.Controls.Add(label);

        Label label2 = new Label();
        label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        label2.Location = new Point(34, 71);
        label2.Size = new Size(114, 13);
        label2.AutoSize = true;
        label2.Visible = true;
        label2.Font = new Font(label2.Font, FontStyle.Bold);
        label2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.AskFor32or64BitQuestion);
        dlgAsk32or64.Controls.Add(label2);


        // LinkLabel AskFor32Bit
        LinkLabel llAskFor32Bit = new LinkLabel();
        llAskFor32Bit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        llAskFor32Bit.Location = new Point(34, 101);
        llAskFor32Bit.Size = new Size(486, 31);
        llAskFor32Bit.AutoSize = false;
        llAskFor32Bit.Visible = true;
        
        string preBit = SNTransString.QUOTE;
        string need32Bit = GUIInterface.Instance.Language.TransMsg(LanguageKeys.AskFor32or64BitAnswer1);
        string afterBit = SNTransString.NEED32Bit;
        // If the full WrongEdition text contains OEM64Bit, afterBit gets a quoted translated
        // prefix before replacing the REPLACE32or64Bit placeholder in the first answer.
        if (GUIInterface.Instance.License.WrongEdition.IndexOf(SNTransString.OEM64Bit) > -1)
        {
          afterBit = SNTransString.QUOTE + GUIInterface.Instance.Language.TransMsg(LanguageKeys.january_short) + SNTransString.NEED32Bit2Second + afterBit;
        }
        need32Bit = need32Bit.Replace(SNTransString.REPLACE32or64Bit, afterBit);
        string sEnd = GUIInterface.Instance.Language.TransMsg(LanguageKeys.AskFor32or64BitAnswer2);
        llAskFor32Bit.Text = preBit + need32Bit + sEnd;
        // LastIndexOf is used so that only the trailing sEnd text becomes the link, even if the
        // same words also appear earlier in the label.
        llAskFor32Bit.LinkArea = new LinkArea(llAskFor32Bit.Text.LastIndexOf(sEnd), sEnd.Length);
        llAskFor32Bit.UseCompatibleTextRendering = true;
        llAskFor32Bit.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkLabelAskFor32Bit);

        dlgAsk32or64.Controls.Add(llAskFor32Bit);



        // LinkLabel AskFor64Bit
        LinkLabel llAskFor64Bit = new LinkLabel();
        llAskFor64Bit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        llAskFor64Bit.Size = new Size(486, 31);
        llAskFor64Bit.AutoSize = false;
        llAskFor64Bit.Visible = true;
        preBit = SNTransString.QUOTE;
        llAskFor64Bit.Location = new Point(34, 131);
        string need64Bit = GUIInterface.Instance.Language.TransMsg(LanguageKeys.AskFor32or64BitAnswer3);
        need64Bit = need64Bit.Replace(SNTransString.EDITIONTYPE, SNTransString.QUOTE + langMsg + SNTransString.QUOTE);
        sEnd = GUIInterface.Instance.Language.TransMsg(LanguageKeys.download_now);
        llAskFor64Bit.Text = preBit + need64Bit + sEnd;
        llAskFor64Bit.LinkArea = new LinkArea(llAskFor64Bit.Text.LastIndexOf(sEnd), sEnd.Length);
        llAskFor64Bit.UseCompatibleTextRendering = true;
        llAskFor64Bit.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkLabelAskFor64Bit);


        dlgAsk32or64.Controls.Add(llAskFor64Bit);



        // The FAQ link is fully wired but created hidden. Its whole text is the link, and a
        // failure to open the URL is logged.
        LinkLabel FAQ = new LinkLabel();
        FAQ.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        FAQ.Location = new Point(34, 150);
        FAQ.Size = new Size(190, 25);
        FAQ.AutoSize = false;
        FAQ.Visible = false;

        preBit = GUIInterface.Instance.Language.TransMsg(LanguageKeys.SupplMsg);
        string sMiddle = SNTransString.COLON;
        FAQ.Text = preBit + sMiddle;
        FAQ.LinkArea = new LinkArea(0, FAQ.Text.Length);
        FAQ.UseCompatibleTextRendering = true;
        FAQ.LinkClicked += new LinkLabelLinkClickedEventHandler((object sender, LinkLabelLinkClickedEventArgs e) =>
        {
          try
          {
            MiscIO.LaunchUrl(GUIInterface.Instance.License.FaqURL, false);
          }
          catch (Exception ex)
          {
            GUIInterface.Instance.WriteLog("AskFor32or64Bit: (FaqURL) " + ex.ToString(), true);
          }

        });
        dlgAsk32or64.Controls.Add(FAQ);



        // The only way to close the dialog, because its control box is turned off.
        Button post = new Button();
        post.Location = new Point(224, 170);
        post.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.close);
        post.Click += new EventHandler((object sender, EventArgs e) => {
          dlgAsk32or64.Close();
        });
        dlgAsk32or64.Controls.Add(post);
        // ShowDialog blocks until Close is clicked, so BringToFront runs only after the dialog has
        // closed. Any exception while building the dialog is logged without a prefix.
        dlgAsk32or64.ShowDialog();
        dlgAsk32or64.BringToFront();
      }
      catch (Exception ex)
      {
        GUIInterface.Instance.WriteLog(ex.ToString(), true);
      }
    }


    /// <summary>
    /// Opens the license's UpgradeURL when the tail of the first link is clicked. Failures are
    /// logged.
    /// </summary>
    private void LinkLabelAskFor32Bit(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        MiscIO.LaunchUrl(GUIInterface.Instance.License.UpgradeURL, false);
      }
      catch (Exception ex)
      {
        GUIInterface.Instance.WriteLog("LinkLabelAskFor32Bit: (UpgradeURL) " + ex.ToString(), true);
      }

    }

    /// <summary>
    /// Opens the license's DownloadURL when the tail of the second link is clicked. Failures are
    /// logged.
    /// </summary>
    private void LinkLabelAskFor64Bit(object sender, LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        MiscIO.LaunchUrl(GUIInterface.Instance.License.DownloadURL, false);
      }
      catch (Exception ex)
      {
        GUIInterface.Instance.WriteLog("LinkLabelAskFor64Bit: (DownloadURL) " + ex.ToString(), true);
      }

    }

    //-----------------------------------------------------------------------------------
    private void DlgUpdateCatalog()
    //-----------------------------------------------------------------------------------
    {
      // Asks GUIInterface to rescan the inviter's network. No result is checked and the page is
      // not changed.
      GUIInterface.Instance.RescanNetwork(wizdata_.InviterNetwork.ID);
    }

    //-----------------------------------------------------------------------------------
    private void DlgAnySuccess(ControlAnySuccess c)
    //-----------------------------------------------------------------------------------
    {
      try
      {
        // Only when the box is checked, UApp.exe is started with "/nlaunch " followed by the
        // supplied file, exactly as stored. The process is not waited on.
        if (c.cbxRunSupplied.Checked)
        {
          ProcessStartInfo p = new ProcessStartInfo("UApp.exe");
          p.Arguments = "/nlaunch " + wizdata_.supplFile;
          Process prc = Process.Start(p);
        }
      }
      catch (Exception ex)
      {
        // Start failures are logged under the DlgLicenseSuccess prefix, and the wizard goes on.
        GUIInterface.Instance.WriteLog("DlgLicenseSuccess: " + ex.ToString(), true);
      }
    }

  }
}
