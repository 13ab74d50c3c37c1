/*
 * Lists the UI controls, dialogs and program events from which a user action can start, as one
 * nested enum inside an otherwise empty class.
 */
namespace BELDADEX
{
    /// <summary>
    /// 
    /// Please remind to always use english words and names within an enumerator camearl cased.  
    /// Stick to this rule to obtain a better code and to help in code maintanebilitiy
    /// 
    /// </summary>
    public class UserActionSource
    {
        /// <summary>
        /// No member has an explicit value, so each takes the next integer in declaration order
        /// starting at 0. Inserting a member above another renumbers every later one, while member
        /// names stay the same.
        /// </summary>
        public enum SourceEnum
        {
            Licence_Info_Button_Buy,
            Licence_Info_Button_Upgrade,
            Licence_Info_Link_Buy,
            Licence_Info_Link_Upgrade,
            /// <summary>
            /// Spelled License, unlike the Licence members above; code that matches member names as
            /// text must use each exact spelling.
            /// </summary>
            License_Info_Link_EULA,

            Main_Dialog_Help_Menu_Help_Link_Or_F1_Selected,
            Main_Dialog_Help_Menu_Buy,
            Main_Dialog_Help_Menu_Upgrade,
            Main_Dialog_Help_Menu_Feedback,
            Main_Dialog_Help_Menu_About_SNT,
            Main_Dialog_Help_Softonic,
            Main_Dialog_FAQ_What_Is_An_OL_Group,
            Main_Dialog_FAQ_What_Is_A_Sync_Folder,

            Request_Help_F1_Or_Auto_Selected,

            Account_Existing_Login_FAQ_What_Is_A_SN_User_Account,
            Account_Existing_Login_Forgot_Password,

            Account_New_Create_FAQ_What_Is_A_SN_User_Account,
            Account_New_Create_FAQ_Privacy_Policy,

            Account_NewOrExisting_Create_FAQ_What_Is_A_SN_User_Account,
            Account_NewOrExisting_Create_FAQ_Privacy_Policy,
            
            Name_OLGroup_FAQ_What_Is_An_OL_Group,
            Name_SFolder_FAQ_What_Is_A_Sync_Folder,

            OL_Import_FAQ_Need_Help,
            OL_Export_FAQ_What_Is_Happening_Now,
            OL_CreateFolder_Button_Buy,

            NoConnection_Dialog_Message,

            Error_Unregistered_OlStandardDLL,
            Error_Unregistered_SyncP2PDLL,

            UserNotification_ShowUpdate_ReleaseNotes,

            Report_A_Problem_FAQ_Privacy_Policy,

            Manage_A_Role_FAQ_What_Is_A_Role,

            Call_Server_Tracking,

            Any_Invite_Others_FAQ_What_Is_A_Role,

            Proxy_What_Is_A_Proxy_Server,

            Sync_Folder_Not_Allowable_Drive_FAQ,

            Corrupt_Install_Data_SNT_Download,

            OL_Import_Interrupted_What_Now,

            OL_Click_To_Run_Installation_found,

            EnergySaveSettingsFound,

            Main_Dialog_Help_Menu_SN_Blog,

            // The sources the other parts name (sent by name in the tracking link, so each is its own member).
            OLProcessorRegistration,
            /// <summary>
            /// The members from here on use shorter names and mixed casing, with no screen prefix
            /// like the members above.
            /// </summary>
            HowToDisableEnergySave,
            ChangeLog,
            About,
            BuyNow,
            UpgradeLink,
            UpgradePlan,
            FolderMapped,
            IconMenuBuy,
            IconMenuFeedback,
            IconMenuHelp,
            IconMenuMyAccountLink,
            IconMenuUnReadFilesFolders,
            IconMenuUpgrade,
            KActiv,
            WPanel,
            OLDefaultFolders,
            TrackingC,
            TrackingX,
            WizardHelp,
            messageClickToRun,
            messageLicenceExpired,
            messageSupport,
            messageVersionMismatch,
            /// <summary>
            /// The trailing comma after the last member is allowed in C# and changes no value.
            /// </summary>
            src_ui_bt_identifywebpage,
        }
    }
}
