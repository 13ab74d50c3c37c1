/*
 * Holds the local license state. It reads, rewrites and encrypts the license file in the config
 * folder, and falls back to a trial counted from a first-install date kept in the registry and in
 * a hidden file. It activates keys against the activation server and maps the numeric product ID
 * to an edition. Every change passes through the same fields: ParseLicenseXML fills them from XML,
 * CreateXMLResponse writes them back out, SaveLicenseFile encrypts that text with the password
 * plus the drive serial, and GetSNBusinessEdition turns productId into currentEdition. After each
 * change the edition is rebuilt and SaveLicenseToPeers hands the license to this peer and to every
 * loaded network, once per reset of its flag.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Net;

using BELVITOR;
using BELDADEX;

#region Disable Warnings
#pragma warning disable 0219
#endregion 

namespace BELLEBEX
{
    /// <summary>
    /// Carries one peer's license: the fields mirror the elements of the license XML, and
    /// currentEdition is the edition GetSNBusinessEdition derives from productId.
    /// </summary>
    [Serializable]
    public class LicenseInfo
    {
        /// <summary>
        /// Registry key under HKEY_LOCAL_MACHINE whose value fid holds the encrypted first-install
        /// date that GetFirstInstallDate reads and writes.
        /// </summary>
        private const string regPath = @"Software\sn\sno\5.0";
        /// <summary>
        /// Base of the activation request; Activate appends the key, e-mail, computer name, peer
        /// ID, drive serial and language to it as query parameters.
        /// </summary>
        private const string activationUrl = "http://activation.example/snt/activation.php?";

        /// <summary>
        /// The constructor and ChangeTrialLicense join it to the config path with the platform's
        /// directory separator.
        /// </summary>
        public const string localLicenseFileName = "lc.dat";  // on the config folder

        /// <summary>
        /// Full path of lc.dat, set by the constructor and again by ChangeTrialLicense, and the
        /// target of every later save.
        /// </summary>
        private string licensePath = string.Empty;
        /// <summary>
        /// Decimal product number as text; GetSNBusinessEdition, IsBeta and IsFree parse it as an
        /// unsigned integer.
        /// </summary>
        private string productId = string.Empty;
        private string productName = string.Empty;
        /// <summary>
        /// The trial or paid marker that IsTrial compares.
        /// </summary>
        private string productType = string.Empty;
        /// <summary>
        /// Volume serial that FileIO returns for a null path. It is part of the license file key,
        /// the key of the registry date and the bound value sent on activation, so a license file
        /// is read back with the serial of the drive the program runs on.
        /// </summary>
        private string driveSerial = FileIO.GetDriveVolumeSerial(null);
        /// <summary>
        /// Fourteen characters, the only length DaysLeft and IsExpired parse; with any other length
        /// they answer -1 and false.
        /// </summary>
        private string expiresOn = "19800101000000";
        private string activationDate = string.Empty;
        /// <summary>
        /// Any value but the exact text valid makes IsValid false, so a fresh instance counts as
        /// not activated until a license is parsed.
        /// </summary>
        private string status = "#100";
        /// <summary>
        /// Set from a server answer; when the answer is not valid, Activate turns it into a return
        /// code.
        /// </summary>
        private string description = string.Empty;
        /// <summary>
        /// This and the three links below are filled only from the outer elements wrongedition,
        /// upgrade, download and faq of a server answer; CreateXMLResponse does not write them.
        /// </summary>
        private string wrongEdition = string.Empty;
        private string upgradeURL = string.Empty;
        private string downloadURL = string.Empty;
        private string faqURL = string.Empty;
        /// <summary>
        /// Set only after a successful activation or when read from the file; the constructor
        /// inspects it to force status #100.
        /// </summary>
        private string licenseKey = string.Empty;
        /// <summary>
        /// Set to the drive serial when a key is activated, and read back from the pcboundkey
        /// element of the file.
        /// </summary>
        private string pcBoundKey = string.Empty;
        /// <summary>
        /// The edition GetSNBusinessEdition built from productId; the edition properties and both
        /// role lists compare its Type.
        /// </summary>
        internal BELDADEX.SNEdition currentEdition;

        /// <summary>
        /// Written into the license XML and read back from its timestamp element; the trial paths
        /// set it to the current time.
        /// </summary>
        private DateTime timeStamp;
        /// <summary>
        /// Joined with driveSerial to form the key that SaveLicenseFile and ReadLicenseFile use for
        /// the license file.
        /// </summary>
        internal string password = "_fe72dRf6dca@$#(=fs+|I-AbA=";
        /// <summary>
        /// Set once SaveLicenseToPeers has passed the license on or found nothing changed; callers
        /// clear it before every call that must push a change.
        /// </summary>
        private bool bLicenseToPeersSaved;
        /// <summary>
        /// Edition templates, including the trial lengths used for the first-install date and for
        /// the trial expiry.
        /// </summary>
        public SNEditions Editions;

        /// <summary>
        /// Loads lc.dat from path, or builds a trial when the file is missing, the license is not
        /// valid or it is a beta. It then rebuilds the edition, pushes the license to the peers and
        /// switches file sharing on or off by edition. Any exception ends the constructor with a
        /// log entry, leaving the fields as far as they were set.
        /// </summary>
        public LicenseInfo(string path)
        {
            // Created first, because the trial paths below read trial lengths from it.
            Editions = new SNEditions();

            // Set when the trial must be computed from the first-install date; bIsBeta also resets
            // that date to now.
            bool bCheckFirstInstallDate = false;
            bool bIsBeta = false;

            licensePath = path + Path.DirectorySeparatorChar + localLicenseFileName;
            XmlDocument xmlDoc = null;

            try
            {
                // A missing file counts as the first start, and the trial is built further down
                // from the install date.
                if (!File.Exists(licensePath))
                {
                    bCheckFirstInstallDate = true;
                    SyncInfo.Instance.InfoLog.WriteTrace("Local license file not found.", false);
                }
                else
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("Local license file found.", false);

                    // The key is the password plus the drive serial. ReadLicenseFile answers null
                    // on any failure, and a null document only makes ParseLicenseXML log, so the
                    // fields keep their defaults.
                    xmlDoc = ReadLicenseFile(licensePath, (password + driveSerial));
                    ParseLicenseXML(xmlDoc);

                    // A stored trial product is renewed here with activation date now and expiry
                    // 30 days from now (a start on the 1st of a month gives the 31st in a 31-day
                    // month), and the file is rewritten before the edition is built.
                    if (productId == BELDADEX.ProductType.Product_Trial)
                    {
                        this.activationDate = DateTime.Now.ToString(BELVITOR.DateIO.PATTERN_FULL_AS_STRING);

                        DateTime dtExpire = DateTime.Now.AddDays(30);
                        this.expiresOn = DateIO.GetDateAsString2(dtExpire);

                        // The same two-level shape CreateXMLResponse writes: an outer license with
                        // status and activation date, and an inner license with the product
                        // fields. Parsing it overwrites only those fields.
                        StringBuilder sbXML = new StringBuilder(string.Empty);
                        sbXML.Append(@"<license>");
                        sbXML.Append(@"<status>valid</status>");
                        sbXML.Append(@"<description>trial</description>");
                        sbXML.Append(@"<activationdate>" + this.activationDate + @"</activationdate>");
                        sbXML.Append(@"<license>");
                        sbXML.Append(@"<productid>" + BELDADEX.ProductType.Product_Trial + @"</productid>");
                        sbXML.Append(@"<productname>trial</productname>");
                        sbXML.Append(@"<expireson>" + this.expiresOn + @"</expireson>");
                        sbXML.Append(@"<producttype>" + BELDADEX.ProductType.Product_Trial + @"</producttype>");
                        sbXML.Append(@"</license>");
                        sbXML.Append(@"</license>");

                        XmlDocument newDoc = new XmlDocument();
                        newDoc.LoadXml(sbXML.ToString());
                        ParseLicenseXML(newDoc);

                        SyncInfo.Instance.InfoLog.WriteTrace("Trial license found. Expires On " + this.expiresOn, false);

                        SaveLicenseFile(licensePath, (this.password + this.driveSerial));
                    }

                    // Built before the key check, so the log lines below can name the edition.
                    currentEdition = GetSNBusinessEdition();
                    // A key that ends in 00000 in any letter case, or any key of exactly 32
                    // characters, forces status #100. That status is not valid, so the code below
                    // falls back to the install-date trial.
                    if (this.licenseKey.ToLower().EndsWith("00000") || this.licenseKey.Length == 32)
                    {
                        this.status = "#100";
                        SyncInfo.Instance.InfoLog.Write("Altering license to #100 since license key = " + this.licenseKey, true);
                    }

                    // Status must be exactly valid; otherwise, or for the beta product, the trial
                    // is recomputed below.
                    if (this.IsValid)
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("Local license is valid. Edition is : " + currentEdition.ProductID + " " + currentEdition.Name + ".", false);
                        // A valid beta still has its trial recomputed, with the install date reset
                        // to now.
                        if (this.IsBeta)
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("Local license is a Beta. Checking build date.", false);
                            bCheckFirstInstallDate = true;
                            bIsBeta = true;
                        }
                    }
                    else
                    {
                        // A license that is not activated is replaced below by the trial counted
                        // from the first-install date.
                        SyncInfo.Instance.InfoLog.WriteTrace("Local license is not yet activated.", true);
                        bCheckFirstInstallDate = true;
                    }
                }

                // Builds a fresh trial: the activation date is the first-install date and the
                // expiry is that date plus the business edition's trial days. For example, an
                // install on day 1 with 30 trial days expires on day 31; a beta passes true, so
                // its install date becomes now.
                if (bCheckFirstInstallDate)
                {
                    DateTime firstInstallDate = GetFirstInstallDate(bIsBeta);
                    activationDate = firstInstallDate.ToString(BELVITOR.DateIO.PATTERN_FULL_AS_STRING);

                    DateTime trialExpireDate = firstInstallDate.AddDays(Editions.BusinessEdition.DaysTrialExpiresAfter);
                    string sExpireDate = trialExpireDate.ToString(BELVITOR.DateIO.PATTERN_FULL_AS_STRING);

                    this.timeStamp = DateTime.Now;

                    StringBuilder sbXML = new StringBuilder(string.Empty);
                    sbXML.Append(@"<license>");
                    sbXML.Append(@"<status>valid</status>");
                    sbXML.Append(@"<description>builddate</description>");
                    sbXML.Append(@"<activationdate>" + this.activationDate + @"</activationdate>");
                    sbXML.Append(@"<license>");
                    sbXML.Append(@"<productid>" + BELDADEX.ProductType.Product_Trial + @"</productid>");
                    sbXML.Append(@"<productname>trial</productname>");
                    sbXML.Append(@"<expireson>" + sExpireDate + @"</expireson>");
                    sbXML.Append(@"<producttype>" + BELDADEX.ProductType.Product_Trial + @"</producttype>");
                    sbXML.Append(@"</license>");
                    sbXML.Append(@"</license>");
                    XmlDocument newDoc = new XmlDocument();
                    newDoc.LoadXml(sbXML.ToString());
                    ParseLicenseXML(newDoc);

                    SyncInfo.Instance.InfoLog.WriteTrace("Trial license has been set. Expires On " + sExpireDate, false);

                    // Written on first start too, so the next start finds the file and takes the
                    // other branch.
                    SaveLicenseFile(licensePath, (password + driveSerial));
                }

                // update currentEdition.Data to sync with new interface data
                currentEdition = GetSNBusinessEdition();

                // Cleared first so SaveLicenseToPeers does not skip; it still returns without
                // pushing when P2P is not connected or the peer already holds an equal license.
                this.bLicenseToPeersSaved = false;
                this.SaveLicenseToPeers();

                // Only an edition whose Type is FileSharing turns file sharing on; every other
                // type turns it off.
                if (this.IsFileSharing)
                    MiscIO.SetFileSharing(true, SyncInfo.Instance.InfoLog);
                else
                    MiscIO.SetFileSharing(false, SyncInfo.Instance.InfoLog);

            }
            catch (Exception ex)
            {
                // Exceptions from reading, parsing, the edition switch or saving all end here, so
                // the instance can be left with a partly built license.
                SyncInfo.Instance.InfoLog.Write("LicenseInfo: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Rewrites lc.dat as a trial of the chosen kind, counted from the first-install date
        /// without resetting it, then rebuilds the edition and pushes it to the peers. The manager
        /// kind gets the manager trial product ID, the personal kind the trial ID with the name
        /// personaltrial, and any other kind the plain trial; the product type is the trial type in
        /// every case. Returns false when the file is missing or anything throws.
        /// </summary>
        public bool ChangeTrialLicense(BELDADEX.EditionType editionType)
        {
            // Takes the path from the shared configuration rather than the constructor's argument,
            // and keeps it for later saves.
            this.licensePath = SyncInfo.Instance.IniData.ConfigPath + Path.DirectorySeparatorChar + localLicenseFileName;
            bool bRet = false;

            // Only an existing license is changed; a missing file leaves every field as it was.
            if (!File.Exists(this.licensePath))
            {
                SyncInfo.Instance.InfoLog.Write("Local license file not found.", true);
                return false;
            }

            try
            {
                DateTime firstInstallDate = GetFirstInstallDate(false);
                string sActivationDate = firstInstallDate.ToString(BELVITOR.DateIO.PATTERN_FULL_AS_STRING);
                // For example, a first install 10 days ago with 30 trial days leaves 20 days until
                // this expiry.
                DateTime expireDate = firstInstallDate.AddDays(Editions.BusinessEdition.DaysTrialExpiresAfter);
                string sExpireDate = expireDate.ToString(BELVITOR.DateIO.PATTERN_FULL_AS_STRING);

                this.timeStamp = DateTime.Now;
                string sProductId = @"<productid>" + BELDADEX.ProductType.Product_Trial + @"</productid>";
                string sProductName = @"<productname>trial</productname>";

                if (editionType == BELDADEX.EditionType.ManagerType)
                {
                    sProductId = @"<productid>" + BELDADEX.ProductType.Product_ManagerTrial + @"</productid>";
                    sProductName = @"<productname>managertrial</productname>";
                }
                else if (editionType == BELDADEX.EditionType.PersonalType)
                {
                    sProductId = @"<productid>" + BELDADEX.ProductType.Product_Trial + @"</productid>";
                    sProductName = @"<productname>personaltrial</productname>";
                }

                StringBuilder sbXML = new StringBuilder(string.Empty);
                sbXML.Append(@"<license>");
                sbXML.Append(@"<status>valid</status>");
                sbXML.Append(@"<description>builddate</description>");
                sbXML.Append(@"<activationdate>" + sActivationDate + @"</activationdate>");
                sbXML.Append(@"<license>");
                sbXML.Append(sProductId);
                sbXML.Append(sProductName);
                sbXML.Append(@"<expireson>" + sExpireDate + @"</expireson>");
                sbXML.Append(@"<producttype>" + BELDADEX.ProductType.Product_Trial + @"</producttype>");
                sbXML.Append(@"</license>");
                sbXML.Append(@"</license>");
                XmlDocument newDoc = new XmlDocument();
                newDoc.LoadXml(sbXML.ToString());
                ParseLicenseXML(newDoc);

                SyncInfo.Instance.InfoLog.WriteTrace("EditionChange: Trial license has been set to " + editionType.ToString() + " Trial. Expires On " + sExpireDate, false);

                SaveLicenseFile(licensePath, (this.password + this.driveSerial));

                // update currentEdition.Data to sync with new interface data
                currentEdition = GetSNBusinessEdition();

                bLicenseToPeersSaved = false;
                this.SaveLicenseToPeers();
                bRet = true;

            }
            catch (Exception ex)
            {
                SyncInfo.Instance.InfoLog.Write("EditionChange: " + ex.ToString(), true);
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Answers the first-install date: from the registry value fid if it decrypts and parses,
        /// otherwise from the hidden date file, otherwise now; with bResetInstallDate it answers
        /// now. The registry value is written back when it was not valid or a reset was asked for.
        /// The starting default, now minus the Sylavik business trial length, is kept only when the
        /// registry value fails to parse and no date file exists.
        /// </summary>
        public DateTime GetFirstInstallDate(bool bResetInstallDate)
        {
            // retrieve first install date
            // path is look like: HKLM -> Software -> sn -> sno -> 5.0 -> fid
            const string valueName = "fid";

            TimeSpan ts = new TimeSpan(Editions.BusinessEditionSylavik.DaysTrialExpiresAfter, 0, 0, 0, 0);
            DateTime firstInstallDate = DateTime.UtcNow.Subtract(ts); // default UTC time

            bool bValidDate = false;
            string regDate = string.Empty;
            // An empty or missing value leaves bValidDate false.
            string regValue = RegistryIO.GetRegistryKeyValue(RegistryIO.RegBranch.HKEY_LOCAL_MACHINE, regPath, valueName, SyncInfo.Instance.InfoLog);
            if (!string.IsNullOrEmpty(regValue))
            {
                bValidDate = true;
            }

            // Only a 24-character value is decrypted with the drive serial; a value of any other
            // length is handled like a missing one.
            if (bValidDate && regValue.Length == 24)
            {
                // The decrypted text must convert with ConvertStringtoDate2; if it does not, the
                // hidden date file is the fallback.
                regValue = EncryptionIO.DecryptString(regValue, driveSerial);

                try
                {
                    firstInstallDate = DateIO.ConvertStringtoDate2(regValue);
                }
                catch
                {
                    bValidDate = false;

                    SyncInfo.Instance.InfoLog.WriteTrace("Invalid install date from registry!", true);

                    //get install date from file outside the install folder
                    string firstRunFile = Directory.GetParent(MiscIO.AppDataPath) + @"\sn\sno_trial_date.dat";

                    // The hidden file that CheckForHiddenLicenseFile writes is the fallback when
                    // the registry value does not convert.
                    if (File.Exists(firstRunFile))
                    {
                        firstInstallDate = FileIO.ReadDateFromFile(firstRunFile);
                    }
                }
            }
            else
            {
                bValidDate = false;

                string firstRunFile = Directory.GetParent(MiscIO.AppDataPath) + @"\sn\sno_trial_date.dat";

                if (File.Exists(firstRunFile))
                {
                    firstInstallDate = FileIO.ReadDateFromFile(firstRunFile);
                }
                else
                {
                    // With no date anywhere, this start counts as the first install.
                    firstInstallDate = DateTime.UtcNow;
                }

                // coppy that to registry
                regDate = firstInstallDate.ToString(DateIO.PATTERN_FULL_AS_STRING);
            }

            //readjust if needed
            if (bResetInstallDate)
            {
                // A reset, as on the constructor's beta path, restarts the trial from now.
                firstInstallDate = DateTime.UtcNow;
            }

            //log to registry if needed
            if (!bValidDate || bResetInstallDate)
            {
                // The stored text is encrypted with the drive serial, the same key the read above
                // decrypts with.
                RegistryIO.SetRegistryKeyValue(RegistryIO.RegBranch.HKEY_LOCAL_MACHINE, regPath, valueName, EncryptionIO.EncryptString1(regDate, driveSerial), true, SyncInfo.Instance.InfoLog);
            }

            return firstInstallDate;
        }

        //hidden folder and file
        public void CheckForHiddenLicenseFile()
        {
            // Parent of the application data path; the hidden folder is sn below it, the same
            // place GetFirstInstallDate reads from.
            string strTakeDate = Directory.GetParent(MiscIO.AppDataPath)?.ToString();
            //create the hidden license file
            string folderPath = strTakeDate + @"\sn";

            try
            {
                // Errors while creating the folder are ignored.
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
            }
            catch { }

            string firstRunFile = folderPath + @"\sno_trial_date.dat";

            // This method writes the file only when it is missing and never rewrites an existing
            // one.
            if (!File.Exists(firstRunFile))
            {
                // Not a reset, so a registry date that is found wins and is copied into the file.
                DateTime firstInstallDate = this.GetFirstInstallDate(false);
                string sDate = firstInstallDate.ToString(DateIO.PATTERN_FULL_AS_STRING);

                try
                {
                    FileIO.WriteDateToFile(firstRunFile, sDate);
                    // Made read-only and hidden only after the write, since a read-only file could
                    // not be written.
                    File.SetAttributes(firstRunFile, FileAttributes.ReadOnly | FileAttributes.Hidden);
                }
                catch { }
            }
        }

        #region Server Communication

        /// <summary>
        /// Sends the key to the activation server and applies the answer. It returns 0 when the
        /// server calls the license valid (the license then becomes paid, bound to this drive,
        /// saved and pushed), -1 when the request or the XML parse fails, and -2 when applying a
        /// valid answer throws. An invalid answer gives a code from its description: limited 1,
        /// upgrade 2, match 3, #100 4, malicious 6, anything else 5.
        /// </summary>
        [CLSCompliant(false)]
        public int Activate(
            string  curKey,
            string  userEmail,
            string  peerName,
            ulong   peerUniqueId,
            string  language,
             out bool connectionAvailable)
        {
            XmlDocument respDoc = new XmlDocument();
            string respContent = string.Empty;

            while (true)
            {

                // Stays false unless a response was read and parsed as XML.
                connectionAvailable = false;
                try
                {
                    // Trimmed before it is sent and before it is stored as licenseKey.
                    curKey = curKey.Trim(); 

                    string curUrl = string.Empty;
                    // Only the e-mail and the computer name are URL-escaped; the key, peer ID,
                    // drive serial and language go in as they are.
                    curUrl = activationUrl +
                                "key=" + curKey +
                                "&email="+ Uri.EscapeDataString(userEmail ?? string.Empty) +
                                "&pcname=" + Uri.EscapeDataString(peerName ?? string.Empty) +
                                "&peerid=" + peerUniqueId.ToString() +
                                "&bound=" + this.driveSerial +
                                "&lang=" + language;

                    // Create a request for the activation URL.
                    WebRequest request = WebRequest.Create(curUrl);
                    // Get the response.
                    WebResponse response = request.GetResponse();
                    // Get the stream containing content returned by the server.
                    Stream dataStream = response.GetResponseStream();
                    // Open the stream using a StreamReader for easy access.
                    StreamReader reader = new StreamReader(dataStream);
                    // Read the content.
                    respContent = reader.ReadToEnd();
                    // Parse server response
                    respDoc.LoadXml(respContent);
                    // close response before return. 
                    response.Close();
                    // The call to the Internet succeeded
                    connectionAvailable = true;
                }
                catch (Exception ex)
                {
                    // Any failure, from building the request to parsing the XML, counts as no
                    // connection.
                    SyncInfo.Instance.InfoLog.WriteTrace("LicenseInfo (Activating): Unable to connect to the activation server. " + ex.ToString(), true);
                    SyncInfo.Instance.InfoLog.WriteTrace("LicenseInfo: Response from server was: " + respContent, true);
                    return (-1); // unable to connect to the activation server
                }

                try
                {
                    // keep the current license in memory
                    string oldLicenseText = CreateXMLResponse();
                    // update new properties into license info
                    ParseLicenseXML(respDoc);
                    // Check license from server
                    if (!IsValid)
                    {
                        // return our error code.
                        int invalidCode = 5;
                        // The description is compared in lower case; the values are distinct, so
                        // at most one of these matches and overrides the default 5.
                        if (this.description.ToLower() == "limited")
                        {
                            invalidCode = 1;
                        }
                        if (this.description.ToLower() == "upgrade")
                        {
                            invalidCode = 2;
                        }
                        if (this.description.ToLower() == "match")
                        {
                            invalidCode = 3;
                        }
                        if (this.description.ToLower() == "#100")
                        {
                            invalidCode = 4;
                        }
                        if (this.description.ToLower() == "malicious")
                        {
                            invalidCode = 6;
                        }
                        // Recover license back
                        RecoverLicense(oldLicenseText);
                        // RecoverLicense has restored the fields CreateXMLResponse saved, while
                        // wrongEdition and the upgrade, download and FAQ links keep the server's
                        // values for the caller to show.
                        return invalidCode;
                    }

                    // the input license is Valid, write to current License file
                    this.productType = BELDADEX.ProductType.Product_Paid;
                    // The key is stored only after the server accepted it, together with the drive
                    // serial as the bound key.
                    this.licenseKey = curKey;
                    this.pcBoundKey = this.driveSerial;

                    // update currentEdition.Data to sync with new interface data
                    currentEdition = GetSNBusinessEdition();

                    // An answer that maps to the extended trial edition keeps the trial product
                    // type, so IsTrial stays true.
                    if (this.currentEdition.Name == Editions.ExtendedTrial.Name)
                        this.productType = BELDADEX.ProductType.Product_Trial;

                    // Overwrite current license file
                    this.SaveLicenseFile(this.licensePath, (this.password + this.driveSerial));
                    // Set to FALSE for license sharing first.
                    this.bLicenseToPeersSaved = false;
                    // Update license to this peer
                    this.SaveLicenseToPeers();
                }
                catch (Exception ex)
                {
                    // Here the answer was valid but saving, the edition switch or the peer push
                    // threw, so the fields may already hold the new license.
                    SyncInfo.Instance.InfoLog.WriteTrace("LicenseInfo (Activating): Invalid union key license. " + ex.ToString(), true);
                    return (-2); // invalid license info. Unione key
                }

                // return 0 for activate sucessfully
                return 0;
            }
        }

        #endregion
        #region IsExpired and DaysLeft

        /// <summary>
        /// Whole days until expiresOn plus one, so the expiry day itself counts. An expiry 10 days
        /// 5 hours ahead gives 11 and one 3 hours ahead gives 1; because TimeSpan.Days drops the
        /// fraction toward zero, a date less than a day in the past also gives 1.
        /// </summary>
        public int DaysLeft()
        {
            if (this.expiresOn.Length == 14)
            {
                DateTime today = DateTime.Now;
                DateTime expires = DateIO.ConvertStringtoDate2(this.expiresOn);
                int days = expires.Subtract(today).Days;
                return (days + 1);
            }
            return (-1);
        }

        /// <summary>
        /// On the last day (DaysLeft 1) the expiry is moved later by 24 minus the current hour. At
        /// 14:00 with an expiry at 11:00 the same day it becomes 21:00, so the license is not yet
        /// expired; a length other than 14 is never expired.
        /// </summary>
        public bool IsExpired()
        {
            if (this.expiresOn.Length == 14)
            {
                DateTime today = DateTime.Now;
                DateTime expires = DateIO.ConvertStringtoDate2(this.expiresOn);

                if (DaysLeft() == 1)
                {
                    expires = expires.AddHours(24 - today.Hour);
                }

                return (expires < today);
            }
            return false;
        }

        #endregion
        #region Accessors

        /// <summary>
        /// The same test as IsManager: only the manager edition type may administer.
        /// </summary>
        public bool AdminAllowed
        {
            get
            {
                if (currentEdition.Type == BELDADEX.EditionType.ManagerType)
                    return (true);

                return (false);
            }
        }

        public string LicenseKey
        {
            get 
            { 
                return licenseKey; 
            }
            set 
            { 
                licenseKey = value; 
            }
        }

        public string PcBoundKey
        {
            get 
            { 
                return pcBoundKey; 
            }
        }

        public string Status
        {
            get 
            { 
                return status; 
            }
            set 
            { 
                status = value; 
            }
        }

        public string ProductId
        {
            get 
            { 
                return productId; 
            }
        }

        public string ProductName
        {
            get 
            { 
                return productName; 
            }
        }

        public string ProductType
        {
            get 
            { 
                return productType; 
            }
            set 
            { 
                productType = value; 
            }
        }

        /// <summary>
        /// Setting rewrites the license for the given edition through SetSNBusinessEdition, saves
        /// lc.dat and pushes the license to the peers; the stored edition is the one passed in, not
        /// one rebuilt from productId.
        /// </summary>
        public BELDADEX.SNEdition CurrentEdition
        {
            get
            {
                return (this.currentEdition);
            }
            set
            {
                this.currentEdition = SetSNBusinessEdition(value);
                // reset the bSaveSharedLicense flag for license saving.
                bLicenseToPeersSaved = false;
                // save license to Me, and send license to remote peers if need.
                SaveLicenseToPeers();
            }
        }

        /// <summary>
        /// Compares productType, which the trial XML sets to the trial value and Activate sets to
        /// the paid value except for the extended trial.
        /// </summary>
        public bool IsTrial    
        {
            get 
            { 
                return productType.Equals(BELDADEX.ProductType.Product_Trial); 
            }
        }

        /// <summary>
        /// productId must be a decimal number, since UInt32.Parse throws on an empty or non-numeric
        /// ID; only product ID 91 counts as beta.
        /// </summary>
        public bool IsBeta
        {
            get
            {
                if (UInt32.Parse(productId) == 91)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only product ID 0 counts as free; GetSNBusinessEdition maps the same ID to the free
        /// edition.
        /// </summary>
        public bool IsFree
        {
            get
            {
                if (UInt32.Parse(productId) == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public string ExpiresOn
        {
            get 
            { 
                return expiresOn; 
            }
            set 
            { 
                this.expiresOn = value; 
            }
        }

        /// <summary>
        /// An exact, case-sensitive match of status with valid.
        /// </summary>
        public bool IsValid
        {
            get 
            { 
                return status.Equals("valid"); 
            }
        }

        public string Description
        {
            get 
            { 
                return description; 
            }
            set 
            { 
                this.description = value; 
            }
        }

        public string WrongEdition
        {
            get 
            { 
                return wrongEdition; 
            }
        }

        public string UpgradeURL
        {
            get 
            { 
                return upgradeURL; 
            }
        }

        public string DownloadURL
        {
            get 
            { 
                return downloadURL; 
            }
        }

        public string FaqURL
        {
            get 
            { 
                return faqURL; 
            }
        }

        public DateTime TimeStamp
        {
            get 
            { 
                return timeStamp; 
            }
            set 
            { 
                timeStamp = value; 
            }
        }

        public bool IsManager
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.ManagerType); }
        }

        public bool IsPersonal
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.PersonalType); }
        }

        public bool IsVelvaTro
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.VelvaTroType); }
        }

        public bool IsChip
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.ChipType); }
        }

        public bool IsGarreLix
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.GarreLixType); }
        }

        public bool IsCt
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.CtType); }
        }

        public bool IsCtKoll
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.CTKollaborationEdition); }
        }

        public bool IsZenbeRen
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.ZenbeRenType); }
        }

        public bool IsBusiness
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.BusinessEditionType); }
        }

        public bool IsHome
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.PersonalEditionType); }
        }

        public bool IsPro
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.PersonalProType); }
        }

        public bool IsSpecial
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.SpecialType); }
        }

        /// <summary>
        /// The only edition test the constructor uses to switch file sharing.
        /// </summary>
        public bool IsFileSharing
        {
            get { return (this.currentEdition.Type == BELDADEX.EditionType.FileSharing); }
        }

        #endregion
        #region Save License

        /// <summary>
        /// Pushes this license to the local peer's peer.license and to every loaded Outlook and
        /// file sharing network. It returns true only when it pushed, and does nothing without a
        /// local peer or once the flag is set. Without a P2P connection it returns false and leaves
        /// the flag clear, so the next call tries again; an equal license only sets the flag.
        /// </summary>
        public bool SaveLicenseToPeers()
        {
            bool bRet = false;
            // With no local peer, nothing is pushed and the flag stays as it is.
            if (SyncInfo.Instance.ThisPeer != null)
            {
                if (!this.bLicenseToPeersSaved)
                {
                    // IsEqual decides whether anything changed; a peer without a license always
                    // receives one.
                    if ((SyncInfo.Instance.ThisPeer.LicenseInfo == null) || !SyncInfo.Instance.ThisPeer.LicenseInfo.IsEqual(this))
                    {
                        if (!SyncInfo.Instance.P2PConnected(false))
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("!! Do not update license files !!", false);
                            return false;
                        }
                        else
                        {
                            // The peer's copy goes to peer.license next to lc.dat in the config
                            // folder.
                            SyncInfo.Instance.ThisPeer.SetLicense(this, SyncInfo.Instance.IniData.ConfigPath + Path.DirectorySeparatorChar + "peer.license");
                            if (SyncInfo.Instance.OLNetworks != null)
                            {
                                foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                                {
                                    // Each Outlook network gets the license, then each file
                                    // sharing network below.
                                    network.SetLicense(this);
                                }
                            }

                            if (SyncInfo.Instance.FSNetworks != null)
                            {
                                foreach (FSNetwork network2 in SyncInfo.Instance.FSNetworks)
                                {
                                    network2.SetLicense(this);
                                }
                            }
                        }

                        bRet = true;
                    }
                    else
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("#Info#: No need to update license because nothing was changed. Can't handle this error so don't update.", false);
                    }

                    // Reached after a push or after finding nothing changed, but not after the
                    // early return above.
                    this.bLicenseToPeersSaved = true;
                }
            }

            return bRet;
        }

        #endregion
        #region Upgrade License

        /// <summary>
        /// True for the trial, manager trial and free products and for the listed business and
        /// personal product IDs; every other product ID answers false.
        /// </summary>
        public bool IsUpgradePossible()
        {
            if (currentEdition.ProductID == BELDADEX.ProductType.Product_Trial
                || currentEdition.ProductID == BELDADEX.ProductType.Product_ManagerTrial
                || currentEdition.ProductID == BELDADEX.ProductType.Product_Free
                ||

                currentEdition.ProductID == BELDADEX.ProductType.Product_Business1
                || currentEdition.ProductID == BELDADEX.ProductType.Product_Business2
                || currentEdition.ProductID == BELDADEX.ProductType.Product_Business3

                || currentEdition.ProductID == BELDADEX.ProductType.Product_Personal1
                || currentEdition.ProductID == BELDADEX.ProductType.Product_Personal2
                || currentEdition.ProductID == BELDADEX.ProductType.Product_Personal5

                || currentEdition.ProductID == BELDADEX.ProductType.Product_BusinessBIT
                || currentEdition.ProductID == BELDADEX.ProductType.Product_BusinessData
                || currentEdition.ProductID == BELDADEX.ProductType.Product_BusinessGold
                || currentEdition.ProductID == BELDADEX.ProductType.Product_BusinessSilber

                || currentEdition.ProductID == BELDADEX.ProductType.Product_Personal0
                || currentEdition.ProductID == BELDADEX.ProductType.Product_Personal3
                || currentEdition.ProductID == BELDADEX.ProductType.Product_Personal4
                )
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        #endregion
        #region Roles

        /// <summary>
        /// Roles the user may hand out when inviting: the manager edition gets all four; the
        /// business and file sharing editions and any trial get User, Admin and Manager; every
        /// other edition gets only User.
        /// </summary>
        public object[] GetInvitableRoles()
        {
            if (currentEdition.Type == BELDADEX.EditionType.ManagerType)
                return (new object[] 
                        {   Role.Slave, 
                            Role.User,
                            Role.Admin,
                            Role.Manager
                        }
                        );
            if (currentEdition.Type == BELDADEX.EditionType.BusinessEditionType || currentEdition.Type == BELDADEX.EditionType.FileSharing || IsTrial)
                return (new object[]
                        {   Role.User,
                            Role.Admin,
                            Role.Manager }
                        );

            return (new object[]
                    {   Role.User
                    }
                    );
        }

        /// <summary>
        /// Only the manager edition may manage beyond User; unlike GetInvitableRoles, this list
        /// ignores trials and the business editions.
        /// </summary>
        public object[] GetManageRoles()
        {
            if (currentEdition.Type == BELDADEX.EditionType.ManagerType)
                return (new object[] 
                        {   Role.Slave, 
                            Role.User,
                            Role.Admin,
                            Role.Manager
                        }
                        );

            return (new object[] 
                    {   Role.User
                    }
                    );
        }

        #endregion
        #region Private Methods

        #region GetSNBusinessEdition and Parse XML

        /// <summary>
        /// Makes the license match a chosen edition: it marks it valid, takes the product ID and
        /// name from the edition, sets the expiry one year from now for an edition that is not
        /// one-time, and saves lc.dat.
        /// </summary>
        private BELDADEX.SNEdition SetSNBusinessEdition(BELDADEX.SNEdition edition)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Re-reads the current fields from their own XML before the edition's values replace
            // some of them.
            xmlDoc.LoadXml(this.CreateXMLResponse());
            ParseLicenseXML(xmlDoc);
            this.status = "valid";
            this.productId = edition.ProductID;
            this.productName = edition.Name;

            if (edition.DurationType == DurationType.OneTime)
            {
                this.expiresOn = BELDADEX.ProductType.Product_Trial;
            }
            else
            {
                // For example, a change made during a day gives an expiry on the same date next
                // year, in the file's date pattern.
                this.expiresOn = DateTime.Now.AddYears(1).ToString(DateIO.PATTERN_FULL_AS_STRING);
            }

            // Saved at once, so the file matches the edition set through CurrentEdition.
            SaveLicenseFile(this.licensePath, (this.password + this.driveSerial));
            return edition;
        }

        /// <summary>
        /// Reads the inner license element: the product fields, the expiry and the timestamp.
        /// Element names are matched as written, unlike the lower-cased names at the outer level,
        /// and unknown elements are skipped.
        /// </summary>
        private void ParseLicensePeer(XmlNode node)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode innerNode = node.ChildNodes.Item(i);
                if (innerNode.NodeType == XmlNodeType.Element)
                {
                    switch (innerNode.LocalName.ToString())
                    {
                        case "productid":
                            this.productId = XmlIO.GetXMLNodeValue(innerNode);
                            break;

                        case "producttype":
                            this.productType = XmlIO.GetXMLNodeValue(innerNode);
                            break;

                        case "productname":
                            this.productName = XmlIO.GetXMLNodeValue(innerNode);
                            break;

                        case "expireson":
                            this.expiresOn = XmlIO.GetXMLNodeValue(innerNode);
                            break;

                        case "licensekey":
                            this.expiresOn = XmlIO.GetXMLNodeValue(innerNode);
                            break;

                        case "timestamp":
                            // A timestamp that does not convert throws out to ParseLicenseXML,
                            // which logs it and stops parsing the rest.
                            this.timeStamp = DateIO.ConvertStringtoDate2(XmlIO.GetXMLNodeValue(innerNode));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the numeric productId to an edition template and stamps it with the duration type,
        /// product ID, product name and length, which is the days left or, for most trials, the
        /// template's trial days. The IDs come in groups that share a template; for example, 400,
        /// 410 and 420 all give the business edition. productId must parse as an unsigned number,
        /// or this throws.
        /// </summary>
        private BELDADEX.SNEdition GetSNBusinessEdition()
        {
            BELDADEX.SNEdition Edition = default(BELDADEX.SNEdition);
            uint productId = UInt32.Parse(this.productId);
            switch (productId)
            {
                // Product 0 gets the fixed name PersonalFree rather than the product name from the
                // file.
                case 0: //Personal Free Edition
                    Edition = Editions.Free;
                    Edition.DurationType = DurationType.OneTime;
                    Edition.ProductID = this.productId;
                    Edition.Name = "PersonalFree";
                    Edition.Length = DaysLeft();
                    break;

                case 402:
                case 412:
                case 422:
                    Edition = Editions.FileSharing;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    // A trial reports the template's full trial length, not the days actually
                    // left.
                    if (IsTrial)
                    {
                        Edition.Length = Editions.FileSharing.DaysTrialExpiresAfter;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 400:
                case 410:
                case 420:
                    Edition = Editions.BusinessEdition;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.BusinessEdition.DaysTrialExpiresAfter;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                // The manager group reports the days left even for a trial.
                case 401:
                case 411:
                case 421:
                    Edition = Editions.ManagerEdition;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    Edition.Length = DaysLeft();
                    break;

                case 404:
                case 414:
                case 424:
                    Edition = Editions.PersonalEdition;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.PersonalEdition.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                // Products 430, 431 and 434 are one-time editions, and a trial of any of them is
                // switched to yearly.
                case 430:
                    Edition = Editions.BusinessEdition;
                    Edition.DurationType = DurationType.OneTime;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.BusinessEdition.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 431:
                    Edition = Editions.ManagerEdition;
                    Edition.DurationType = DurationType.OneTime;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.ManagerEdition.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                // One-time file sharing reports the days left whether or not it is a trial.
                case 432: //FileSharing Edition
                    Edition = Editions.FileSharing;
                    Edition.DurationType = DurationType.OneTime;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    Edition.Length = DaysLeft();
                    break;

                case 434:
                    Edition = Editions.PersonalEdition;
                    Edition.DurationType = DurationType.OneTime;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.PersonalEdition.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                // The Sylavik groups follow the same pattern with yearly duration, each template
                // supplying its own trial length.
                case 300577230:
                case 300597683:
                    Edition = Editions.PersonalEditionSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.PersonalEditionSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300577231:
                case 300597688:
                    Edition = Editions.Personal5EditionSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.Personal5EditionSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300588230:
                case 300597685:
                    Edition = Editions.Personal2EditionSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.Personal2EditionSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300577232:
                case 300597691:
                    Edition = Editions.BusinessEditionSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.BusinessEditionSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300578670:
                case 300597689:
                    Edition = Editions.Business2EditionSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.Business2EditionSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300581039:
                case 300597690:
                    Edition = Editions.Business5EditionSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.Business5EditionSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300608322:
                    Edition = Editions.Business3EditionSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.Business3EditionSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300577233:
                case 300597693:
                case 300739031:
                    Edition = Editions.ManagerEditionSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.ManagerEditionSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300577234:
                case 300597694:
                    Edition = Editions.FileSharingPersonalSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.FileSharingPersonalSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300577235:
                case 300597695:
                    Edition = Editions.FileSharingPersonal5Sylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.FileSharingPersonal5Sylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300577236:
                case 300597696:
                    Edition = Editions.FileSharingBisunessSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.FileSharingBisunessSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300810516:
                    Edition = Editions.FileSharingBusiness1Sylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.FileSharingBusiness1Sylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                case 300577237:
                case 300597697:
                    Edition = Editions.FileSharingManagerSylavik;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    if (IsTrial)
                    {
                        Edition.Length = Editions.FileSharingManagerSylavik.DaysTrialExpiresAfter;
                        Edition.DurationType = DurationType.Yearly;
                    }
                    else
                    {
                        Edition.Length = DaysLeft();
                    }
                    break;

                // An ID not listed first turns the license into the business trial.
                // ChangeTrialLicense re-parses the license and calls this method again, so the
                // fields read below are those of the new trial; if lc.dat is missing, it changes
                // nothing.
                default:
                    this.ChangeTrialLicense(EditionType.BusinessEditionType);
                    Edition = Editions.BusinessEdition;
                    Edition.DurationType = DurationType.Yearly;
                    Edition.ProductID = this.productId;
                    Edition.Name = this.productName;
                    Edition.Length = DaysLeft();
                    break;
            }//eof switch

            #region update max client colunm

            // Only manager and business editions take counts from the configuration, and only to
            // raise a limit: a template limit of 5 with a configured 10 becomes 10, while a
            // configured 3 leaves 5.
            if (Edition.Type == EditionType.ManagerType || Edition.Type == EditionType.BusinessEditionType)
            {
                //sync with custom client values
                if (Edition.MaxCountOfFSPeers < SyncInfo.Instance.IniData.CustomCountOfFSPeers)
                {
                    Edition.MaxCountOfFSPeers = SyncInfo.Instance.IniData.CustomCountOfFSPeers;
                }

                if (Edition.MaxCountOfOLPeers < SyncInfo.Instance.IniData.CustomCountOfOLPeers)
                {
                    Edition.MaxCountOfOLPeers = SyncInfo.Instance.IniData.CustomCountOfOLPeers;
                }

                if (Edition.MaxCountOfFSNetworks < SyncInfo.Instance.IniData.CustomCountOfFSNetworks)
                {
                    Edition.MaxCountOfFSNetworks = SyncInfo.Instance.IniData.CustomCountOfFSNetworks;
                }

                if (Edition.MaxCountOfOLNetworks < SyncInfo.Instance.IniData.CustomCountOfOLNetworks)
                {
                    Edition.MaxCountOfOLNetworks = SyncInfo.Instance.IniData.CustomCountOfOLNetworks;
                }

                if (Edition.MaxCountOfOLFolders < SyncInfo.Instance.IniData.CustomCountOfOLFolders)
                {
                    Edition.MaxCountOfOLFolders = SyncInfo.Instance.IniData.CustomCountOfOLFolders;
                }
            }
            #endregion

            return Edition;
        }
        #endregion

        /// <summary>
        /// save license file with some encryption methods...
        /// </summary>
        private void SaveLicenseFile(string sFilename, string sPassword)
        {
            // Overwrites the file. An error opening it propagates to the caller, while errors
            // while encrypting or writing are logged and leave the file empty or partly written.
            using (StreamWriter fileWriter = new StreamWriter(sFilename))
            {
                try
                {
                    // The text written is CreateXMLResponse's output, so only the fields it
                    // includes survive a save and reload.
                    fileWriter.Write(EncryptionIO.EncryptString1(CreateXMLResponse(), sPassword));
                }
                catch (Exception ex)
                {
                    SyncInfo.Instance.InfoLog.Write("LicenseInfo (SaveLicense): " + ex.ToString(), true);
                }
            }
        }

        /// <summary>
        /// Read license file from disk
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="password"></param>
        private XmlDocument ReadLicenseFile(string fileName, string password)
        {
            if (File.Exists(fileName))
            {
                using (StreamReader fileTextReader = new StreamReader(fileName))
                {
                    try
                    {
                        // The decrypted text may carry more after a semicolon; only the part
                        // before the first one is parsed as XML.
                        string[] content = EncryptionIO.DecryptString(fileTextReader.ReadToEnd(), password).Split(new Char[] { ';' });
                        string licenseText = content[0];
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(licenseText);
                        return doc;
                    }
                    catch
                    {
                        // A wrong key, a damaged file or bad XML all answer null.
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Restores the fields that CreateXMLResponse saved; fields it does not write, such as the
        /// server links, keep whatever the last parse set.
        /// </summary>
        private void RecoverLicense(string OldLicenseText)
        {
            XmlDocument respDoc = new XmlDocument();
            respDoc.LoadXml(OldLicenseText);      
            // update old properties back into license info
            ParseLicenseXML(respDoc);
        }

        /// <summary>
        /// parser xml to get out license info.
        /// </summary>
        /// <param name="xmlDoc"></param>
        private void ParseLicenseXML(XmlDocument xmlDoc)
        {
            // Assigns fields in document order, so a repeated element leaves its last value, and
            // names are lower-cased before matching. Unknown names are skipped, and a missing
            // element leaves its field unchanged. Any exception, including one from a null
            // document, is logged and stops parsing where it happened.
            try
            {
                // Display the contents of the child nodes.
                if (xmlDoc.DocumentElement.HasChildNodes)
                {
                    XmlNodeList nodes = xmlDoc.DocumentElement.ChildNodes;
                    for (int i = 0; i < xmlDoc.DocumentElement.ChildNodes.Count; i++)
                    {
                        XmlNode node = nodes.Item(i);
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            switch (node.LocalName.ToString().ToLower())
                            {
                                case "status":
                                    this.status = XmlIO.GetXMLNodeValue(node);
                                    break;

                                case "description":
                                    this.description = XmlIO.GetXMLNodeValue(node);
                                    break;

                                case "wrongedition":
                                    this.wrongEdition = XmlIO.GetXMLNodeValue(node);
                                    break;

                                case "upgrade":
                                    this.upgradeURL = XmlIO.GetXMLNodeValue(node);
                                    break;

                                case "download":
                                    this.downloadURL = XmlIO.GetXMLNodeValue(node);
                                    break;

                                case "faq":
                                    this.faqURL = XmlIO.GetXMLNodeValue(node);
                                    break;

                                case "activationdate":
                                    this.activationDate = XmlIO.GetXMLNodeValue(node);
                                    break;

                                // The nested license element holds the product fields and is read
                                // by ParseLicensePeer.
                                case "license":
                                    this.ParseLicensePeer(node);
                                    break;

                                case "licensekey":
                                    this.licenseKey = XmlIO.GetXMLNodeValue(node);
                                    break;

                                case "pcboundkey":
                                    this.pcBoundKey = XmlIO.GetXMLNodeValue(node);
                                    break;

                                case "timestamp":
                                    this.timeStamp = DateIO.ConvertStringtoDate2(XmlIO.GetXMLNodeValue(node));
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SyncInfo.Instance.InfoLog.WriteTrace("LicenseInfo (ParseLicenseXML): " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Serializes the fields into the two-level form ParseLicenseXML reads: status,
        /// description, activation date, key, bound key and timestamp at the outer level, and the
        /// product fields in the inner license. wrongEdition and the three server links are not
        /// written.
        /// </summary>
        private string CreateXMLResponse()
        {
            StringBuilder sb = new StringBuilder(2048);
            sb.Append("<license>");
            // A fixed first status; ParseLicenseXML keeps the later element, so the real status
            // wins on reading.
            sb.Append("<status>valid</status>");
            sb.Append("<status>" + status + "</status>");
            sb.Append("<description>" + description + "</description>");
            sb.Append("<activationdate>" + this.activationDate + "</activationdate>");
            sb.Append("<licensekey>" + licenseKey + "</licensekey>");
            sb.Append("<pcboundkey>" + pcBoundKey + "</pcboundkey>");
            sb.Append("<timestamp>" + this.timeStamp.ToString(DateIO.PATTERN_FULL_AS_STRING) + "</timestamp>");
            sb.Append("<license>");
            sb.Append("<productid>" + productId + "</productid>");
            sb.Append("<productname>" + productName + "</productname>");
            sb.Append("<expireson>" + expiresOn + "</expireson>");
            sb.Append("<producttype>" + productType + "</producttype>");
            sb.Append("</license>");
            sb.Append("</license>");
            return sb.ToString();
        }

        #endregion
    }//eof class

#pragma warning restore 0219

}
