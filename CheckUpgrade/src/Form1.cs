/*
 * Shows a fixed-size, topmost warning dialog before an update installs and reports the outcome
 * through the process exit code. The constructor picks a display language from the first
 * command-line argument. On load, the form sets the label and button texts for that language,
 * reads the local license file using the drive's volume serial, and exits at once with code 1 if
 * the license edition is one of six listed types. Otherwise the dialog stays open: Cancel exits
 * with 2 and Continue with 3. Any exception during the license check is swallowed, and the dialog
 * stays on screen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using BELVITOR;

namespace CheckUpgrade
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;
		/// <summary>
		/// Set only when the license file exists and stays null otherwise, so reading
		/// currentEdition from it in Form1_Load then throws into the empty catch.
		/// </summary>
		private LicenseInfo licenseInfo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnContinue;

        /// <summary>
        /// Default display language, kept when no argument is given or when the argument matches no
        /// case in the constructor.
        /// </summary>
        private string language = "en";
        /// <summary>
        /// Empty until Form1_Load fills it, which it does before calling CheckLicenseInformation,
        /// because LicenseInfo is constructed with this value.
        /// </summary>
        private string driveSerial = string.Empty;
        /// <summary>
        /// License file under the user's roaming application data folder; whether it exists decides
        /// whether any license is read at all.
        /// </summary>
        private string localLicensePath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\SYNCING.NET\config\lc.dat";

        /// <summary>
        /// Label text used when no other language applies; Form1_Load assigns it first, so every
        /// fallback ends here.
        /// </summary>
        private string messageEN = @"Attention!" + "\n\n" +
        @"Please do NOT install this update if you don’t have a ""Manager Edition"", ""Business Edition"", ""FileSharing Edition"" or ""Personal Edition"" license key." + "\n" +
        @"IMPORTANT - If you do NOT have one of these three licenses, click ""Cancel"" to abort the installation. If you continue without one of these four licenses, the synchronization of your data will no longer work properly!" + "\n\n" +
        @"If you have already installed this update with a license not mentioned above, you must reinstall version 2.8 to continue with proper synchronization." + "\n\n" +
        @"If you DO own a license key for one of the Editions mentioned above, you may continue with the installation. After the update is completed, please ignore any license warning. Simply click the ""Activate"" respectively ""Change license"" button, enter the license key and click ""OK"" to activate it. Please make sure that SYNCING.NET has full internet access for the activation process.";

        private string messageDE = @"Achtung!" + "\n\n" +
                  @"Bitte installieren Sie dieses Update NUR, wenn Sie einen Lizenz-Schlüssel für eine der folgenden Editionen besitzen: ""Manager Edition"", ""Business Edition"", ""FileSharing Edition"" oder ""Personal Edition""." + "\n" +
                  @"WICHTIG: Sollten Sie KEINE Lizenz für eine dieser vier Editionen besitzen, klicken Sie bitte auf ""Abbrechen"", um die Installation zu beenden." + "\n\n" +
                  @"Sollten Sie dieses Update bereits installiert haben, ohne eine der genannten Lizenzen zu besitzen, müssen Sie erneut die Version 2.8 installieren. SYNCING.NET wird dann die Synchronisation wieder aufnehmen." + "\n\n" +
                  @"Wenn Sie bereits eine Lizenz für eine der oben genannten Editionen besitzen, können Sie mit der Installation fortfahren. Ignorieren Sie bitte jedwede Lizenz-Warnung, nachdem das Update abgeschlossen wurde. Klicken Sie einfach auf die Schaltfläche ""Freischalten"" bzw. ""Lizenz ändern"", geben Sie Ihren Lizenz-Schlüssel ein und klicken Sie abschließend auf ""OK"", um SYNCING.NET zu aktivieren. Bitte stellen Sie sicher, dass SYNCING.NET für den Aktivierungsvorgang einen uneingeschränkten Zugang zum Internet hat.";

        private string messageES = @"Atención:" + "\n\n" +
                  @"Por favor, no instale esta actualización a menos que disponga de una clave de licencia de alguno de los siguientes productos: ""Manager Edition"", ""Business Edition"", ""FileSharing Edition"" o ""Personal Edition""." + "\n\n" +
                  @"IMPORTANTE: Si no posee ninguna licencia de los productos mencionados, pulse ""Cancelar"" para abortar la instalación. ¡Si instala la actualización, la sincronización de datos dejará de funcionar correctamente!" + "\t" + "En caso de que haya instalado la actualización sin disponer de alguna de las licencias mencionadas, deberá reinstalar la versión 2.8 para que la sincronización vuelva a funcionar." + "\n\n" +
                  @"Si posee una de estas licencias, puede efectuar la instalación. Una vez instalada la actualización, por favor ignore los mensajes de aviso que aparezcan relativos a las licencias. Simplemente, pulse el botón ""Activar"" respectivamente ""Cambiar licencia"", introduzca la clave de licencia y a continuación pulse el botón ""Aceptar"". Asegúrese de que SYNCING.NET dispone de acceso a Internet durante el proceso de activación.";

        private string messagePT = @"Atenção!" + "\n\n" +
                  @"Por favor, NÃO instale esta atualização se você não tiver uma licença da ""Manager Edition"", ""Business Edition"", ""FileSharing Edition"" ou ""Personal Edition""." + "\n" +
                  @"IMPORTANTE - Se você não tiver um destas três licenças, clique em ""Cancelar"" para abortar a instalação. Se continuar mesmo não tendo uma destas quatro licenças, a sincronização dos seus dados deixará de funcionar corretamente!" + "\n\n" +
                  @"Se já tiver instalado a atualização e não tem nenhuma das licenças mencionadas anteriormente, deve reinstalar a versão 2.8 para continuar com sua sincronização." + "\n\n" +
                  @"Se você POSSUI uma das chaves de licença das edições mencionadas, poderá continuar com sua instalação. Após a conclusão da atualização, por favor, ignore qualquer aviso de licença. Basta clicar no botão ""Ativar"" respectivamente ""Alterar licença"", introduzir a chave de licença e clicar em ""OK"" para ativá-la. Por favor, certifique-se que SYNCING.NET tem acesso completo à internet para este processo de ativação.";

        private string messageFR = @"Attention!" + "\n\n" +
          @"S'il vous plaît NE PAS INSTALLER cette mise à jour si vous n'avez pas de clé de licence ""Manager Edition"", un ""Business Edition"", un ""FileSharing Edition"" ou une édition ""Personal Edition""." + "\n" +
          @"IMPORTANT - Si vous N'AVEZ PAS une de ces trois licences cliquez sur ""Annuler"" pour annuler l'installation. Si vous continuez avec le téléchargement sans l'une de ces quatre licences, la synchronisation de vos données ne fonctionnera plus correctement!" + "\n\n" +
          @"Si vous avez déjà installé cette mise à jour avec une licence non mentionnés ci-dessus, vous devez réinstaller la version 2.8 afin de continuer avec la synchronisation correctement." + "\n\n" +
          @"Si vous POSSEDEZ une clé de licence pour l'une des éditions mentionnées ci-dessus, vous pouvez continuer l'installation. Après que la mise à jour soit complète, s'il vous plaît ignorer toute mise en garde de licence. Cliquez simplement sur le bouton ""Activer"" respectivement ""Changer de licence"", entrez la clé de licence et cliquez sur ""OK"" pour l'activer. S'il vous plaît assurez-vous que SYNCING.NET a pleinement accès à internet pour le processus d'activation.";

        /// <summary>
        /// Empty, so the "cn" branch in Form1_Load fails its Length check and the English text
        /// stays.
        /// </summary>
        private string messageCN = "";

        /// <summary>
        /// Only args[0] is read, lower-cased, then matched against a two-letter code or one of the
        /// numeric strings listed with it; for example, "1031" and "de" both give "de", while "it"
        /// or no argument leaves "en".
        /// </summary>
        public Form1(string[] args)
		{
			InitializeComponent();
            if (args.Length > 0)
            {
                string lang = args[0].ToLower();
                switch (lang)
                {
                    case ("de"):
                    case ("1031"):
                    case ("3079"):
                    case ("5127"):
                    case ("4103"):
                    case ("2055"):
                        language = "de";
                        break;
                    case ("es"):
                    case ("3082"):
                    case ("1034"):
                    case ("15370"):
                    case ("20490"):
                    case ("14346"):
                    case ("8202"):
                    case ("10250"):
                    case ("6154"):
                    case ("11274"):
                    case ("16394"):
                    case ("13322"):
                    case ("9226"):
                    case ("5130"):
                    case ("7178"):
                    case ("12298"):
                    case ("17418"):
                    case ("4106"):
                    case ("18442"):
                    case ("2058"):
                    case ("19466"):
                        language = "es";
                        break;
                    case ("pt"):
                    case ("2070"):
                    case ("1046"):
                        language = "pt";
                        break;
                    case ("fr"):
                    case ("1036"):
                    case ("3084"):
                    case ("5132"):
                    case ("4108"):
                    case ("6156"):
                    case ("2060"):
                        language = "fr";
                        break;
                }                
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a call with disposing true releases the designer container; a finalizer call
			// skips managed objects and goes straight to the base class.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnContinue = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(13, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(568, 300);
			this.label1.TabIndex = 2;
			this.label1.Text = "label1";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(16, 332);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new System.Drawing.Point(504, 332);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.TabIndex = 4;
			this.btnContinue.Text = "Continue";
			this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(594, 368);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(600, 400);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "Form1";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SYNCING.NET";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Registered before Run so that exceptions raised on the UI thread while the form runs
            // are passed to AppThreadException.
            System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(AppThreadException);
            System.Windows.Forms.Application.Run(new Form1(args));
        }

        /// <summary>
        /// Returns true only when the file exists and the loaded license reports IsValid; an
        /// invalid license also shows a message box and returns false, and a missing file returns
        /// false without assigning licenseInfo.
        /// </summary>
        private bool CheckLicenseInformation()
        {
            if (File.Exists(localLicensePath))
            {
                licenseInfo = new LicenseInfo(localLicensePath, driveSerial);

                if (licenseInfo == null || !licenseInfo.IsValid)
                {
                    MessageBox.Show("No valid license found!");
                    return false;
                }
                else
                    return true;
            }
            else
            {
                return false;
            }
        }
		/// <summary>
		/// Runs once before the form is first shown: it sets the texts, then decides whether the
		/// dialog is needed at all.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
            label1.Text = messageEN;
            // Each language branch also needs a non-empty message, so an empty message keeps the
            // English label and the English button captions from the designer.
            if (language.ToLower() == "de" && messageDE.Length > 0)
            {
                label1.Text = messageDE;
                btnCancel.Text = "Abbrechen";
                btnContinue.Text = "Weiter";
            }
            else if (language.ToLower() == "es" && messageES.Length > 0)
            {
                label1.Text = messageES;
                btnCancel.Text = "Cancelar";
                btnContinue.Text = "Siguiente";
            }
            else if (language.ToLower() == "pt" && messagePT.Length > 0)
            {
                label1.Text = messagePT;
                btnCancel.Text = "Cancelar";
                btnContinue.Text = "Seguinte";
            }
            else if (language.ToLower() == "fr" && messageFR.Length > 0)
            {
                label1.Text = messageFR;
                btnCancel.Text = "Annuler";
                btnContinue.Text = "Suivant";
            }
            else if (language.ToLower() == "cn" && messageCN.Length > 0)
            {
                label1.Text = messageCN;
            }


            try
            {
                // Must come before the license check, since the serial is passed into the
                // LicenseInfo constructor.
                driveSerial = FileIO.GetDriveVolumeSerial(null);
                // The edition test below reads the licenseInfo field rather than this return
                // value, so a license that loads but is not valid still has its edition checked
                // after its message box closes.
                CheckLicenseInformation();

                // Manager, Business, Personal, FileSharing, CTEdition and CTKollaborationEdition
                // end the process with code 1 before the dialog appears; any other type, or an
                // exception such as the one from a null licenseInfo when no file exists, keeps the
                // dialog open.
                if (licenseInfo.currentEdition.Type == EditionType.Business || licenseInfo.currentEdition.Type == EditionType.Manager || licenseInfo.currentEdition.Type == EditionType.Personal || licenseInfo.currentEdition.Type == EditionType.FileSharing || licenseInfo.currentEdition.Type == EditionType.CTEdition || licenseInfo.currentEdition.Type == EditionType.CTKollaborationEdition)
                {
                    Environment.Exit(1);
                }
            }
            catch
            {
            }
		}

        /// <summary>
        /// Handles the UI-thread exceptions routed here by Main by showing the full exception text
        /// in a message box, and the application keeps running afterwards.
        /// </summary>
        private static void AppThreadException(object source, ThreadExceptionEventArgs ex)
        {
            MessageBox.Show("Error using License Editor: " + ex.Exception.ToString());
        }

        /// <summary>
        /// Together with 3 from btnContinue_Click and 1 from Form1_Load, this exit code is the only
        /// outcome the caller receives; nothing else is written.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Environment.Exit(2);
        }

        /// <summary>
        /// Exit code 3 marks that the user chose to go on past the warning.
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            Environment.Exit(3);
        }
	}
}
