/*
 * Drives a pallet stock-take screen on a handheld terminal. Each server step is a call to
 * BHTInventuraBox_V2: its fourth argument is the action code, and its ref outputs return
 * instruction text, the expected position or pallet, and a result code nRet, where the code treats
 * 0 as success and passes other values to CisChyba for message text. Load checks the assembly
 * version and then fetches the first position with action 1. The worker scans that position, then
 * the pallet the server names, and a matching pallet scan opens FrmInventuraBox. Buttons and digit
 * keys 0–4 start the other steps. The scanner's Done event is the shared input path: it is
 * unsubscribed while a child dialog holds the scanner and subscribed again afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CallWebServicesProject;
using DevTerminal.Library;
using Scanner.InterfaceDevice;
using FullScreen = NERO.WindowsCE.Interop.FullScreen;

namespace CyteNor
{
    /// <summary>
    /// Keeps the session identifiers the caller supplies through public properties, together with
    /// the web-service client and scanner it creates itself. The caller must set szIPAdresa,
    /// szSluzba, nIDUser and nIDBht before the form loads. Load copies the first two into the
    /// client, and every server call sends the last two as its first two arguments.
    /// </summary>
    public class FrmInventura : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Read-only box holding the expected pallet code, filled from szPokyn2 of action 2. When
        /// it is empty, butBox_Click refuses to run, and a scan must equal its text exactly to open
        /// FrmInventuraBox.
        /// </summary>
        private System.Windows.Forms.TextBox txtBox;
        private System.Windows.Forms.Button butPrerusit;
        /// <summary>
        /// Read-only box holding the expected position, filled from szPokyn2 of actions 1 and 9. A
        /// position scan is accepted only when the scanned code equals this text exactly.
        /// </summary>
        private System.Windows.Forms.TextBox txtPozice;
        /// <summary>
        /// Shows the server's first instruction line (szPokyn1). CallInventuraBox also searches
        /// this text for a fixed phrase to decide whether to set bDisZbozi on FrmInventuraBox.
        /// </summary>
        private System.Windows.Forms.Label lblInfoInv;
        /// <summary>
        /// A single client shared with both child dialogs, which receive it in their constructors.
        /// It can be used only after Load has set its address and service name and called
        /// InitializeWebService.
        /// </summary>
        private CallWebServicesProject.TerminalWebService wsTerminal = new CallWebServicesProject.TerminalWebService();
        /// <summary>
        /// Created in Load around wsTerminal. If its CheckVersion returns 1 or 2, the form is
        /// cancelled before any stock-take call is made.
        /// </summary>
        private DevTerminal.Library.ValidVersion m_ValidVersion;

        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        /// <summary>
        /// Filled by the server: action 1 returns the task id through its eleventh ref slot, where
        /// the other calls pass a throwaway nCisloBox. Every later call sends this value as its
        /// third argument.
        /// </summary>
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        /// <summary>
        /// Turns a nonzero nRet into the message text shown to the user. It is created before
        /// InitializeComponent, so it already exists when any handler runs.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;
        /// <summary>
        /// Stock-take id returned by a successful action 1 in Load or NovaPozice. It stays 0 if the
        /// first action 1 fails, and it is sent as the sixth argument of most later calls.
        /// </summary>
        public int m_nIDInventura;
        private System.Windows.Forms.Button butPozice;
        private System.Windows.Forms.Button butBox;
        private System.Windows.Forms.Button butNenalezen;
        private System.Windows.Forms.Button btnJinaPozice;
        public int m_nCarKod;

        private System.Globalization.CultureInfo m_cultureInfo;

        /// <summary>
        /// Device scanner created once per form. Done delivers scanned codes to _scanner_Done, and
        /// EnableBar and DisableBar switch reading on and off around the processing of a scan.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;

        /// <summary>
        /// Order matters here: the scanner must exist before RegisterEventScanner subscribes to its
        /// Done event, and the device-level RegisteredEventScanner call comes first. Load does not
        /// call EnableBar until it has finished its server calls.
        /// </summary>
        public FrmInventura()
        {
            m_cisChyba = new DevTerminal.Library.CisChyba();
            InitializeComponent();

            this.m_nIDInventura = 0;
            this.m_nCarKod = 0;

            this._scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            this._scanner.RegisteredEventScanner();

            this.RegisterEventScanner();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.butPozice = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtBox = new System.Windows.Forms.TextBox();
            this.lblInfoInv = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.butBox = new System.Windows.Forms.Button();
            this.butNenalezen = new System.Windows.Forms.Button();
            this.btnJinaPozice = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Location = new System.Drawing.Point(71, 87);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(160, 23);
            this.txtPozice.TabIndex = 4;
            this.txtPozice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(2, 90);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 22);
            this.label6.Text = "Pozice";
            // 
            // butPozice
            // 
            this.butPozice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.butPozice.Location = new System.Drawing.Point(4, 152);
            this.butPozice.Name = "butPozice";
            this.butPozice.Size = new System.Drawing.Size(92, 44);
            this.butPozice.TabIndex = 8;
            this.butPozice.Text = "&1 Další pozice";
            this.butPozice.Click += new System.EventHandler(this.butPozice_Click);
            this.butPozice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 15);
            this.label1.Text = "Paleta";
            // 
            // txtBox
            // 
            this.txtBox.AcceptsTab = true;
            this.txtBox.Location = new System.Drawing.Point(71, 116);
            this.txtBox.Name = "txtBox";
            this.txtBox.ReadOnly = true;
            this.txtBox.Size = new System.Drawing.Size(160, 23);
            this.txtBox.TabIndex = 5;
            this.txtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoInv
            // 
            this.lblInfoInv.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoInv.Location = new System.Drawing.Point(4, 8);
            this.lblInfoInv.Name = "lblInfoInv";
            this.lblInfoInv.Size = new System.Drawing.Size(228, 72);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(160, 204);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(72, 52);
            this.butPrerusit.TabIndex = 9;
            this.butPrerusit.Text = "&0 Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butBox
            // 
            this.butBox.Location = new System.Drawing.Point(80, 204);
            this.butBox.Name = "butBox";
            this.butBox.Size = new System.Drawing.Size(76, 52);
            this.butBox.TabIndex = 7;
            this.butBox.Text = "&2 Další pal";
            this.butBox.Click += new System.EventHandler(this.butBox_Click);
            // 
            // butNenalezen
            // 
            this.butNenalezen.Location = new System.Drawing.Point(0, 204);
            this.butNenalezen.Name = "butNenalezen";
            this.butNenalezen.Size = new System.Drawing.Size(76, 52);
            this.butNenalezen.TabIndex = 6;
            this.butNenalezen.Text = "&3 Není pal";
            this.butNenalezen.Click += new System.EventHandler(this.butNenalezen_Click);
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Location = new System.Drawing.Point(139, 152);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(92, 44);
            this.btnJinaPozice.TabIndex = 0;
            this.btnJinaPozice.Text = "&4 Nález palety";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // FrmInventura
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.btnJinaPozice);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblInfoInv);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtPozice);
            this.Controls.Add(this.txtBox);
            this.Controls.Add(this.butNenalezen);
            this.Controls.Add(this.butBox);
            this.Controls.Add(this.butPozice);
            this.Controls.Add(this.butPrerusit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmInventura";
            this.Text = "Inventura";
            this.Load += new System.EventHandler(this.FrmInventura_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.Closed += new System.EventHandler(this.FrmInventura_Closed);
            this.ResumeLayout(false);

        }
        #endregion
        #region různé informace o serveru
        /// <summary>
        /// Service name that Load copies into wsTerminal.ServiceName. Setting it after Load changes
        /// only this field, not the client that is already initialised.
        /// </summary>
        public string szSluzba
        {
            get
            {
                return m_szSluzba;
            }
            set
            {
                m_szSluzba = value;
            }
        }
        public string szUser
        {
            get { return m_szUser; }
            set { m_szUser = value; }
        }

        /// <summary>
        /// Sent as the first argument of every BHTInventuraBox_V2 call in this form.
        /// </summary>
        public int nIDUser
        {
            get { return m_nIDUser; }
            set { m_nIDUser = value; }
        }

        /// <summary>
        /// Sent as the second argument of every BHTInventuraBox_V2 call in this form.
        /// </summary>
        public int nIDBht
        {
            get { return m_nIDBht; }
            set { m_nIDBht = value; }
        }

        public int nTyp
        {
            get { return m_nTyp; }
            set { m_nTyp = value; }
        }

        /// <summary>
        /// Copied into wsTerminal.IPAdress in Load, so it must be set before the form is shown.
        /// </summary>
        public string szIPAdresa
        {
            get { return m_szIPAdresa; }
            set { m_szIPAdresa = value; }
        }
        public string szHeslo
        {
            get
            {
                return m_szHeslo;
            }
            set
            {
                m_szHeslo = value;
            }
        }

        #endregion

        /// <summary>
        /// Exposes m_nIDTask, which the server overwrites on each action 1 call. NovaPozice reads
        /// it through this property as the task argument of its restart call.
        /// </summary>
        public int nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }

        /// <summary>
        /// Read-only; one instance serves every message lookup made by this form.
        /// </summary>
        public DevTerminal.Library.CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        /// <summary>
        /// Reads and writes the info label directly. Text set here also feeds the phrase check in
        /// CallInventuraBox.
        /// </summary>
        public string szInfo
        {
            get { return this.lblInfoInv.Text; }
            set { this.lblInfoInv.Text = value; }
        }

        /// <summary>
        /// Has no setter, so other forms can read the expected pallet but cannot change it; only
        /// code inside this form writes txtBox.
        /// </summary>
        public string szBox
        {
            get { return this.txtBox.Text; }
        }

        /// <summary>
        /// Reads and writes the expected position; a value set here becomes the code the next
        /// position scan must equal.
        /// </summary>
        public string szPozice
        {
            get { return this.txtPozice.Text; }
            set { this.txtPozice.Text = value; }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }


        #region událost - vytvoření formuláře
        /// <summary>
        /// Adds _scanner_Done to Done. Calls must stay paired with UnRegisterEventScanner, because
        /// subscribing twice would run the handler twice for each scan.
        /// </summary>
        private void RegisterEventScanner()
        {
            this._scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removing through a new delegate works because delegates for the same target and method
        /// compare equal. That makes this call remove the subscription added in
        /// RegisterEventScanner.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            this._scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Sets up the connection and fetches the first position with action 1. Result 0 stores the
        /// stock-take id and shows the instruction and position. Result 73 only shows its message.
        /// Result 76 shows its message and then sends action 10 for the id that action 1 returned.
        /// Any other code only shows its text. An exception shows the exception text and a
        /// connection warning, then closes the form.
        /// </summary>
        private void FrmInventura_Load(object sender, System.EventArgs e)
        {
            int nRet;
            int nID;
            string szPokyn1;
            string szPokyn2;
            string szPokyn3;
            string szPokyn4;
            string szPokyn5;
            string szPokyn6;
            string szPokyn7;
            int nCisBaliciHC;
            string szJinaPoz;
            int nPocetPaliet;
            int nIDInventura;
            int nKodPoz;
            double fPocVB;
            int nKodStavutoc;
            int nPocetBalik;
            int nPocetKontrol;
            int nPotvrMnozVB;
            try
            {
                NastavVelikostFormulare();

                // Injektovana IP adresa
                this.wsTerminal.IPAdress = this.m_szIPAdresa;

                // Injektovany nazev sluzby
                this.wsTerminal.ServiceName = this.m_szSluzba;

                // Inicializace WS
                this.wsTerminal.InitializeWebService();

                // The version check uses the client that was just initialised, so it must come
                // after InitializeWebService.
                m_ValidVersion = new DevTerminal.Library.ValidVersion(wsTerminal);
                System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();

                // On a result of 1 or 2 the caller sees DialogResult.Cancel, and nothing further
                // in Load runs; any other value continues into the stock-take.
                nRet = m_ValidVersion.CheckVersion(assem);
                if (nRet == 1 || nRet == 2)
                {
                    this.DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }

                szPokyn1 = "";
                szPokyn2 = "";
                szPokyn3 = "";
                szPokyn4 = "";
                szPokyn5 = "";
                szPokyn6 = "";
                szPokyn7 = "";
                nCisBaliciHC = 0;
                szJinaPoz = "";
                nPocetPaliet = 0;
                nIDInventura = 0;
                nKodPoz = 0;
                fPocVB = 0;
                nKodStavutoc = 0;
                nPocetBalik = 0;
                nPocetKontrol = 0;
                nPotvrMnozVB = 0;

                // nID 0 is sent as the task argument of the first action 1 call. The task id the
                // server returns is written into m_nIDTask, not into nID.
                nID = 0;

                // Action 1 with flag 1 and stock-take id 0; every result comes back through the
                // ref outputs, and nRet is overwritten by the server.
                this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser
                                                       , nIDBht
                                                       , nID
                                                       , 1
                                                       , 1
                                                       , 0
                                                       , ""
                                                       , ""
                                                       , ""
                                                       , 0
                                                       , ""
                                                       , ""
                                                       , ""
                                                       , ""
                                                       , 0
                                                       , 0
                                                       , 0
                                                       , 0
                                                       , 0
                                                       , 0
                                                       , ref szPokyn1
                                                       , ref szPokyn2
                                                       , ref szPokyn3
                                                       , ref szPokyn4
                                                       , ref szPokyn5
                                                       , ref szPokyn6
                                                       , ref szPokyn7
                                                       , ref nIDInventura
                                                       , ref szJinaPoz
                                                       , ref nKodPoz
                                                       , ref m_nIDTask
                                                       , ref nKodStavutoc
                                                       , ref nPocetBalik
                                                       , ref fPocVB
                                                       , ref nPocetKontrol
                                                       , ref nPotvrMnozVB
                                                       , ref nPocetPaliet
                                                       , ref nCisBaliciHC
                                                       , ref nRet);
                // Any nonzero code first shows its text; the switch then adds further handling
                // only for 73 and 76.
                if (nRet != 0)
                {
                    MessageBox.Show(this.cisChyba.GetErrText(nRet));

                    switch (nRet)
                    {
                        // 73 needs nothing beyond the message: the form stays open with no
                        // position shown, and the bar is still enabled further down.
                        case 73:
                            break;

                        // m_nIDTask here holds the value action 1 has just returned, while nID, no
                        // longer needed, takes the task slot of this call's outputs.
                        case 76:
                            //Stornovat inventuru
                            this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser
                                                                    , nIDBht
                                                                    , this.m_nIDTask
                                                                    , 10
                                                                    , 1
                                                                    , nIDInventura
                                                                    , ""
                                                                    , ""
                                                                    , ""
                                                                    , 0
                                                                    , ""
                                                                    , ""
                                                                    , ""
                                                                    , ""
                                                                    , 0
                                                                    , 0
                                                                    , 0
                                                                    , 0
                                                                    , 0
                                                                    , 0
                                                                    , ref szPokyn1
                                                                    , ref szPokyn2
                                                                    , ref szPokyn3
                                                                    , ref szPokyn4
                                                                    , ref szPokyn5
                                                                    , ref szPokyn6
                                                                    , ref szPokyn7
                                                                    , ref nIDInventura
                                                                    , ref szJinaPoz
                                                                    , ref nKodPoz
                                                                    , ref nID
                                                                    , ref nKodStavutoc
                                                                    , ref nPocetBalik
                                                                    , ref fPocVB
                                                                    , ref nPocetKontrol
                                                                    , ref nPotvrMnozVB
                                                                    , ref nPocetPaliet
                                                                    , ref nCisBaliciHC
                                                                    , ref nRet);

                            // After action 10, results 0 and 76 are accepted silently; any other
                            // code makes the scanner beep and shows its text.
                            if (nRet == 0 || nRet == 76)
                            {
                            }
                            else
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.cisChyba.GetErrText(nRet));
                            }
                            break;
                    }
                }
                else
                {
                    // Only the success path stores the stock-take id; after a failure,
                    // m_nIDInventura keeps its earlier value, which is 0 on first load.
                    this.m_nIDInventura = nIDInventura;
                    this.lblInfoInv.Text = szPokyn1;
                    this.txtPozice.Text = szPokyn2;
                    this.txtPozice.Focus();
                }
                // Reached on every path that did not throw, including the error codes, so scanning
                // stays possible afterwards.
                _scanner.EnableBar();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                Close();
            }
        }
        #endregion

        #region událost - nastavení velikosti položek formuláře
        /// <summary>
        /// Switches to full screen, then shrinks the height by 20 pixels while keeping the width.
        /// For example, a 240×320 form becomes 240×300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }
        #endregion

        #region událost - Events
        #region událost - přijetí snímání čárového kódu
        /// <summary>
        /// Handles one scan according to which read-only box has focus. With the position box
        /// focused, a code equal to txtPozice sends action 2 for that position, puts the returned
        /// pallet code into txtBox and moves focus there. With the pallet box focused, a code equal
        /// to txtBox opens FrmInventuraBox. A mismatch shows a message and keeps focus, and if
        /// neither box has focus the scan is ignored.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            // Reading stays off while the server call or child dialog runs; the finally block
            // switches it back on at every exit, including exceptions.
            _scanner.DisableBar();

            int nRet = 0;
            string szPokyn1 = "";
            string szPokyn2 = "";
            string szPokyn3 = "";
            string szPokyn4 = "";
            string szPokyn5 = "";
            string szPokyn6 = "";
            string szPokyn7 = "";
            int nIDInventura = 0;
            string szJinaPoz = "";
            int nKodPoz = 0;
            int nKodStavutoc = 0;
            int nPocetBalik = 0;
            double fPocVB = 0;
            int nPocetKontrol = 0;
            int nCisloBox = 0;
            int nPotvrMnozVB = 0;
            int nPocetPaliet = 0;
            int nKod = 0;

            try
            {
                // Both comparisons below are exact, case-sensitive string equality against text
                // that came from the server.
                if (txtPozice.Focused == true)
                {
                    if (this.txtPozice.Text == e.ScannerCode)
                    {
                        this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 2, 1, this.m_nIDInventura, this.txtPozice.Text, "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                        , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                        , ref nRet);

                        // On failure, focus returns to the position box so the position can be
                        // scanned again.
                        if (nRet != 0)
                        {
                            MessageBox.Show(this.cisChyba.GetErrText(nRet));
                            this.txtPozice.Focus();
                        }
                        else
                        {
                            this.txtBox.Text = szPokyn2;
                            this.txtBox.Focus();
                        }
                    }
                    else
                    {
                        // A mismatch sends nothing to the server and changes neither box.
                        MessageBox.Show("Špatná pozice!");
                        this.txtPozice.Focus();
                    }

                }
                else if (txtBox.Focused == true)
                {
                    if (this.txtBox.Text == e.ScannerCode)
                    {
                        // CallInventuraBox unsubscribes this handler while its dialog is open, so
                        // scans made inside that dialog are not processed here.
                        CallInventuraBox();
                    }
                    else
                    {
                        MessageBox.Show("Špatné číslo palety!");
                        this.txtBox.Focus();
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Empties the info label and both expected codes, and puts focus on the pallet box.
        /// </summary>
        private void ClearForm()
        {
            this.lblInfoInv.Text = "";
            this.txtBox.Text = "";
            this.txtPozice.Text = "";
            this.txtBox.Focus();
        }

        /// <summary>
        /// Opens FrmInventuraBox modally with the shared scanner and client and a reference back to
        /// this form. This form's Done handler is removed while the dialog is open and added back
        /// once ShowDialog returns. A Retry result clears the expected pallet, and focus then goes
        /// to the position box whatever the result.
        /// </summary>
        private void CallInventuraBox()
        {
            FrmInventuraBox frmInvBox = new FrmInventuraBox(_scanner, wsTerminal);
            frmInvBox.frmInventura = this;

            // IndexOf returns -1 when the phrase is absent, so an occurrence at any position sets
            // the flag. The check runs on the raw label text, whatever the server put there.
            int nKontrola = lblInfoInv.Text.IndexOf("Následná kontrola");
            if (nKontrola != -1)
            {
                frmInvBox.bDisZbozi = true;
            }

            // Must come before ShowDialog; otherwise a scan inside the child dialog would also
            // reach _scanner_Done on this form.
            this.UnRegisterEventScanner();

            DialogResult dlgRes = frmInvBox.ShowDialog();

            this.RegisterEventScanner();

            if (dlgRes == DialogResult.Retry)
            {
                this.txtBox.Text = "";
            }

            // ShowDialog does not dispose the form when it closes, so it is released here.
            frmInvBox.Dispose();
            txtPozice.Focus();
        }

        #region událost - keyPress
        /// <summary>
        /// Asks for confirmation, with No as the default button, then sends action 13 for the
        /// displayed position followed by action 9. If action 13 fails, only its text is shown and
        /// nothing more is sent. The screen moves to the new position only when both calls succeed.
        /// </summary>
        private void butPozice_Click(object sender, System.EventArgs e)
        {
            DialogResult dlgRes = MessageBox
                              .Show("Opravdu chcete kontrolu pozice vynechat a provést ji později?",
                                    "Inventura palet", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button2);

            if (dlgRes == DialogResult.No)
                return;

            int nRet;

            string szPokyn1;
            string szPokyn2;
            string szPokyn3;
            string szPokyn4;
            string szPokyn5;
            string szPokyn6;
            string szPokyn7;
            int nKod;
            string szJinaPoz;
            int nPocetPaliet;
            int nIDInventura;
            int nKodPoz;
            int nKodStavutoc;
            int nCisloBox;
            int nPocetBalik = 0;
            double fPocVB = 0;
            int nPocetKontrol = 0;
            int nPotvrMnozVB = 0;


            nRet = 0;

            szPokyn1 = "";
            szPokyn2 = "";
            szPokyn3 = "";
            szPokyn4 = "";
            szPokyn5 = "";
            szPokyn6 = "";
            szPokyn7 = "";

            nIDInventura = 0;
            szJinaPoz = "";
            nKodPoz = 0;
            nKodStavutoc = 0;
            nCisloBox = 0;
            nPocetPaliet = 0;
            nKod = 0;

            try
            {
                // The displayed position is sent, not a scanned one, so this step works without
                // confirming the position first.
                this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 13, 1, this.m_nIDInventura, this.txtPozice.Text, "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                                       , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox
                                       , ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                       , ref nRet);

                // An action 13 failure leaves the position, the pallet and the focus unchanged.
                if (nRet != 0)
                {
                    MessageBox.Show(this.cisChyba.GetErrText(nRet));

                }
                else
                {
                    // Action 9 reuses the ref variables that action 13 filled, so its outputs
                    // overwrite those values.
                    this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 9, 1, this.m_nIDInventura, this.txtPozice.Text, "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                                            , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                            , ref nRet);

                    if (nRet != 0)
                    {
                        MessageBox.Show(this.cisChyba.GetErrText(nRet));
                        this.txtPozice.Focus();
                        return;
                    }
                    else
                    {
                        // The server's instruction lines become the new info and expected position, and
                        // the stale pallet code is cleared so a pallet scan cannot match the previous
                        // position.
                        this.lblInfoInv.Text = szPokyn1;
                        this.txtPozice.Text = szPokyn2;
                        this.txtPozice.Focus();
                        this.txtBox.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Needs a pallet in txtBox; with none it only shows a message. It sends action 14 for the
        /// current pallet, then action 2 for the current position, the same call a position scan
        /// makes, and shows the next pallet code the server returns.
        /// </summary>
        private void butBox_Click(object sender, System.EventArgs e)
        {
            int nRet;

            string szPokyn1;
            string szPokyn2;
            string szPokyn3;
            string szPokyn4;
            string szPokyn5;
            string szPokyn6;
            string szPokyn7;
            int nKod;
            string szJinaPoz;
            int nPocetPaliet;
            int nIDInventura;
            int nKodPoz;
            int nKodStavutoc;
            int nCisloBox;
            int nPocetBalik = 0;
            double fPocVB = 0;
            int nPocetKontrol = 0;
            int nPotvrMnozVB = 0;

            // Only emptiness is checked; whatever text the box holds is sent as it stands.
            if (this.txtBox.Text.Length != 0)
            {
                nRet = 0;

                szPokyn1 = "";
                szPokyn2 = "";
                szPokyn3 = "";
                szPokyn4 = "";
                szPokyn5 = "";
                szPokyn6 = "";
                szPokyn7 = "";
                nIDInventura = 0;
                szJinaPoz = "";
                nKodPoz = 0;
                nKodStavutoc = 0;
                nCisloBox = 0;
                nPocetPaliet = 0;
                nKod = 0;

                try
                {
                    this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 14, 1, this.m_nIDInventura, "", this.txtBox.Text, "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                                            , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                            , ref nRet);

                    // An action 14 failure stops here, so action 2 is sent only after action 14
                    // returns 0.
                    if (nRet != 0)
                    {
                        MessageBox.Show(this.cisChyba.GetErrText(nRet));
                    }
                    else
                    {
                        // This is the same call as the position-scan path in _scanner_Done, so
                        // both routes leave txtBox holding the server's next pallet, with focus on
                        // it.
                        this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 2, 1, this.m_nIDInventura, this.txtPozice.Text, "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                                , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                , ref nRet);

                        // On failure, focus goes back to the position box, so the next scan is
                        // treated as a position scan.
                        if (nRet != 0)
                        {
                            MessageBox.Show(this.cisChyba.GetErrText(nRet));
                            this.txtPozice.Focus();
                        }
                        else
                        {
                            this.txtBox.Text = szPokyn2;
                            this.txtBox.Focus();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                }
            }
            else
                MessageBox.Show("Není zadána paleta!");
        }

        /// <summary>
        /// Sends action 8 with flag 2 and no position or pallet; every other call in this form uses
        /// flag 1. Success sets DialogResult.OK, which closes the form when it was opened with
        /// ShowDialog. Failure shows the code's text and leaves the form open.
        /// </summary>
        private void butPrerusit_Click(object sender, System.EventArgs e)
        {
            int nRet;

            string szPokyn1;
            string szPokyn2;
            string szPokyn3;
            string szPokyn4;
            string szPokyn5;
            string szPokyn6;
            string szPokyn7;
            int nKod;
            string szJinaPoz;
            int nPocetPaliet;
            int nIDInventura;
            int nKodPoz;
            int nKodStavutoc;
            int nCisloBox;
            int nPocetBalik = 0;
            double fPocVB = 0;
            int nPocetKontrol = 0;
            int nPotvrMnozVB = 0;

            nRet = 0;

            szPokyn1 = "";
            szPokyn2 = "";
            szPokyn3 = "";
            szPokyn4 = "";
            szPokyn5 = "";
            szPokyn6 = "";
            szPokyn7 = "";
            nIDInventura = 0;
            szJinaPoz = "";
            nKodPoz = 0;
            nKodStavutoc = 0;
            nCisloBox = 0;
            nPocetPaliet = 0;
            nKod = 0;


            try
            {
                this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 8, 2, this.m_nIDInventura, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                        , ref szPokyn1
                        , ref szPokyn2
                        , ref szPokyn3
                        , ref szPokyn4
                        , ref szPokyn5
                        , ref szPokyn6
                        , ref szPokyn7
                        , ref nIDInventura
                        , ref szJinaPoz
                        , ref nKodPoz
                        , ref nCisloBox
                        , ref nKodStavutoc
                        , ref nPocetBalik
                        , ref fPocVB
                        , ref nPocetKontrol
                        , ref nPotvrMnozVB
                        , ref nPocetPaliet
                        , ref nKod
                        , ref nRet);

                // Neither result touches the boxes; on failure the worker can keep working on the
                // same position.
                if (nRet != 0)
                {
                    MessageBox.Show(this.cisChyba.GetErrText(nRet));
                }
                else
                    this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// After confirmation (No is the default), sends action 16 with both the position and the
        /// pallet, then action 9 for the same pair. If action 9 returns 76, its text is shown and
        /// action 10 is sent; a result of 0 or 76 from that closes the form with OK. A successful
        /// action 9 shows the next position and clears the pallet.
        /// </summary>
        private void butNenalezen_Click(object sender, System.EventArgs e)
        {
            DialogResult dlgRes = MessageBox
                              .Show("Jste si jisti?",
                                    "Inventura palet", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button2);

            if (dlgRes == DialogResult.No)
                return;

            int nRet;

            string szPokyn1;
            string szPokyn2;
            string szPokyn3;
            string szPokyn4;
            string szPokyn5;
            string szPokyn6;
            string szPokyn7;
            int nKod;
            string szJinaPoz;
            int nPocetPaliet;
            int nIDInventura;
            int nKodPoz;
            int nKodStavutoc;
            int nCisloBox;
            int nPocetBalik = 0;
            double fPocVB = 0;
            int nPocetKontrol = 0;
            int nPotvrMnozVB = 0;

            nRet = 0;

            szPokyn1 = "";
            szPokyn2 = "";
            szPokyn3 = "";
            szPokyn4 = "";
            szPokyn5 = "";
            szPokyn6 = "";
            szPokyn7 = "";
            nIDInventura = 0;
            szJinaPoz = "";
            nKodPoz = 0;
            nKodStavutoc = 0;
            nCisloBox = 0;
            nPocetPaliet = 0;
            nKod = 0;

            try
            {
                this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 16, 1, this.m_nIDInventura, this.txtPozice.Text, this.txtBox.Text, "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                                , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox
                                , ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                , ref nRet);

                // An action 16 failure stops here, so action 9 is sent only after action 16
                // returns 0.
                if (nRet != 0)
                {
                    MessageBox.Show(this.cisChyba.GetErrText(nRet));
                }
                else
                {
                    this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 9, 1, this.m_nIDInventura, this.txtPozice.Text, this.txtBox.Text, "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                                    , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                    , ref nRet);

                    if (nRet != 0)
                    {
                        if (nRet == 76)
                        {
                            MessageBox.Show(this.cisChyba.GetErrText(nRet));

                            // nIDInventura here is the local variable the preceding calls filled,
                            // not m_nIDInventura. It was reset to 0 before action 16 and now holds
                            // whatever the server has written since.
                            this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 10, 1, nIDInventura, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0
                                        , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                        , ref nRet);

                            if (nRet == 0 || nRet == 76)
                            {
                                // Close is called as well as setting DialogResult, so the form
                                // closes even when it was not opened modally.
                                this.DialogResult = DialogResult.OK;
                                Close();
                            }
                            else
                            {
                                MessageBox.Show(this.cisChyba.GetErrText(nRet));
                            }
                        }
                        else
                        {
                            MessageBox.Show(this.cisChyba.GetErrText(nRet));
                        }
                    }
                    else
                    {
                        this.lblInfoInv.Text = szPokyn1;
                        this.txtPozice.Text = szPokyn2;
                        // The old pallet is cleared and focus goes to the position box, so the
                        // next accepted scan is the new position.
                        this.txtBox.Text = "";
                        this.txtPozice.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Asks for confirmation, with No as the default button; only Yes leads on to NovaPozice.
        /// </summary>
        private void btnJinaPozice_Click(object sender, System.EventArgs e)
        {
            DialogResult dlgRes = MessageBox
                              .Show("Opravdu chcete přejít na jinou pozici?",
                                    "Inventura palet", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button2);

            if (dlgRes == DialogResult.Yes)
            {
                this.NovaPozice();
            }
            else
                return;
        }

        /// <summary>
        /// Runs frmJinaPozice with the shared scanner and client while this form's Done handler is
        /// unsubscribed; the finally block subscribes it again on every exit. Cancelling the dialog
        /// sends nothing. The restart with action 1 is handled as in Load: 0 stores the id and
        /// shows the new position, 73 shows only its message, and 76 is followed by action 10,
        /// which stays silent on 0 or 76.
        /// </summary>
        private void NovaPozice()
        {
            try
            {
                int nIDInventura;
                string szPokyn1;
                string szPokyn2;
                string szPokyn3;
                string szPokyn4;
                string szPokyn5;
                string szPokyn6;
                string szPokyn7;
                int nKod;
                string szJinaPoz;
                int nPocetPaliet;
                int nKodPoz;
                int nKodStavutoc;
                int nCisloBox;
                int nRet;
                int nPocetBalik = 0;
                double fPocVB = 0;
                int nPocetKontrol = 0;
                int nPotvrMnozVB = 0;

                nRet = 0;

                szPokyn1 = "";
                szPokyn2 = "";
                szPokyn3 = "";
                szPokyn4 = "";
                szPokyn5 = "";
                szPokyn6 = "";
                szPokyn7 = "";
                nIDInventura = 0;
                szJinaPoz = "";
                nKodPoz = 0;
                nKodStavutoc = 0;
                nCisloBox = 0;
                nPocetPaliet = 0;
                nKod = 0;

                // The handler is removed before the dialog is created, so scans inside
                // frmJinaPozice never reach _scanner_Done; RegisterEventScanner in finally
                // restores it even after a network exception.
                this.UnRegisterEventScanner();
                frmJinaPozice frmPoz = new frmJinaPozice(_scanner, wsTerminal);
                frmPoz.frmInventura = this;

                // Any result other than OK skips the server entirely; the dialog's fields are read
                // only after OK.
                if (frmPoz.ShowDialog() == DialogResult.OK)
                {
                    // Action 23 sends the position, pallet, goods number, quantity, batch and goods
                    // code taken from the dialog. Both a success and a failure then clear the
                    // screen and restart the task with action 1, because the position the worker
                    // was on is no longer valid.
                    this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 23, 1, this.m_nIDInventura, frmPoz.szPozice, frmPoz.szBox, frmPoz.szCisloZb, frmPoz.fPocetZb, frmPoz.szSarzeZb, "", "", frmPoz.szKodZb, 0, 0, 0, 0, 0, 0
                                         , ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                         , ref nRet);

                    if (nRet == 0)
                    {
                        this.txtPozice.Text = "";
                        this.txtBox.Text = "";
                        this.txtPozice.Focus();

                        // nIDTask sends the current task id in, and the same call writes the
                        // server's new task id back into m_nIDTask through the eleventh ref slot.
                        this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, nIDTask, 1, 1, 0, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                                                                ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref m_nIDTask, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                                                , ref nRet);

                        if (nRet != 0)
                        {
                            MessageBox.Show(this.cisChyba.GetErrText(nRet));
                            // 73 shows only its message, and both boxes stay empty after the clear
                            // above.
                            if (nRet == 73)
                            {
                            }
                            else
                            {
                                if (nRet == 76)
                                {
                                    // Action 10 targets the local nIDInventura that action 1 has
                                    // just returned; on this path that id is never stored in
                                    // m_nIDInventura.
                                    this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 10, 1, nIDInventura, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0, ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                                                , ref nRet);

                                    if (nRet == 0 || nRet == 76)
                                    {

                                    }
                                    else
                                    {
                                        MessageBox.Show(this.cisChyba.GetErrText(nRet));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A new stock-take id replaces the old one only when the restart
                            // succeeds.
                            this.m_nIDInventura = nIDInventura;
                            this.lblInfoInv.Text = szPokyn1;
                            this.txtPozice.Text = szPokyn2;
                            this.txtPozice.Focus();
                        }
                    }
                    else
                    {
                        // This branch differs from the success branch only in first showing the
                        // text for the action 23 result code; the restart that follows is the
                        // same.
                        this.txtPozice.Text = "";
                        this.txtBox.Text = "";
                        this.txtPozice.Focus();
                        MessageBox.Show(this.cisChyba.GetErrText(nRet));
                        this.txtPozice.Focus();

                        this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, nIDTask, 1, 1, 0, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                                                        ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref m_nIDTask, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod, ref nRet);

                        if (nRet != 0)
                        {
                            MessageBox.Show(this.cisChyba.GetErrText(nRet));
                            if (nRet == 73)
                            {
                            }
                            else
                            {
                                if (nRet == 76)
                                {
                                    this.wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, this.m_nIDTask, 10, 1, nIDInventura, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0, ref szPokyn1, ref szPokyn2, ref szPokyn3, ref szPokyn4, ref szPokyn5, ref szPokyn6, ref szPokyn7, ref nIDInventura, ref szJinaPoz, ref nKodPoz, ref nCisloBox, ref nKodStavutoc, ref nPocetBalik, ref fPocVB, ref nPocetKontrol, ref nPotvrMnozVB, ref nPocetPaliet, ref nKod
                                                                , ref nRet);

                                    if (nRet == 0 || nRet == 76)
                                    {

                                    }
                                    else
                                    {
                                        MessageBox.Show(this.cisChyba.GetErrText(nRet));
                                    }

                                }
                            }
                        }
                        else
                        {
                            this.m_nIDInventura = nIDInventura;
                            this.lblInfoInv.Text = szPokyn1;
                            this.txtPozice.Text = szPokyn2;
                            this.txtPozice.Focus();
                        }
                    }
                }
                // Reached whether or not the dialog returned OK, as long as nothing above threw.
                frmPoz.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

            }
            finally
            {
                RegisterEventScanner();
            }


        }
        #endregion
        
        
        /// <summary>
        /// Metoda obsluhující akci KeyPress - nastaví hodnotu vybraného tlačítka metodou SetKey
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">KeyPressEventArgs</param>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Turns key presses on the controls it is attached to into SetKey digits.
            // InitializeComponent attaches it to both text boxes, butPozice and butPrerusit.
            // Backspace is ignored outright.
            char cKey = e.KeyChar;
            if (cKey == (char)Keys.Back)
                return;

            // Enter on a button becomes that button's digit, so Enter acts like a click. The check
            // compares the exact runtime type, so a Button subclass would fall through to the
            // TextBox test. Any other key on a button passes its own character on, so pressing 2
            // while butPozice has focus runs butBox_Click.
            if (cKey == (char)Keys.Enter && sender.GetType() == typeof(Button))
            {
                Button but = (Button)sender;
                if (but == butPrerusit)
                    cKey = '0';
                else if (but == butPozice)
                    cKey = '1';
                else if (but == butBox)
                    cKey = '2';
                else if (but == butNenalezen)
                    cKey = '3';
                else if (but == btnJinaPozice)
                    cKey = '4';

            }
            else if (sender.GetType() == typeof(TextBox))
            {
                // In the read-only boxes, Enter only moves focus: from the pallet box to the
                // position box, and from the position box to butPrerusit. No key typed in a text
                // box reaches SetKey, so digits there do not trigger buttons.
                if (e.KeyChar == (char)Keys.Enter)
                {
                    TextBox txt = (TextBox)sender;
                    if (txt == txtBox)
                    {
                        e.Handled = true;
                        this.txtPozice.Focus();
                    }
                    else if (txt == txtPozice)
                    {
                        e.Handled = true;
                        this.butPrerusit.Focus();
                    }
                }
                    
                return;
            }

            this.SetKey(cKey, e);
        }

        /// <summary>
        /// Maps the digits shown as mnemonics in the button texts to actions. Each digit 0–4
        /// focuses its button, calls its click handler directly with the key event as EventArgs,
        /// and marks the key handled. Any other character is left unhandled.
        /// </summary>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)
            {
                //Přerušit
                case '0':
                    butPrerusit.Focus();
                    butPrerusit_Click(this.butPrerusit, e);
                    e.Handled = true;
                    break;
                //Další pozice
                case '1':
                    butPozice.Focus();
                    butPozice_Click(this.butPozice, e);
                    e.Handled = true;
                    break;
                //Další pal
                case '2':
                    butBox.Focus();
                    butBox_Click(this.butBox, e);
                    e.Handled = true;
                    break;
                //Není paleta
                case '3':
                    butNenalezen.Focus();
                    butNenalezen_Click(this.butNenalezen, e);
                    e.Handled = true;
                    break;
                case '4':
                    btnJinaPozice.Focus();
                    btnJinaPozice_Click(this.btnJinaPozice, e);
                    e.Handled = true;
                    break;
            }

        }

        /// <summary>
        /// Passes the form's own key presses straight to SetKey, without the Backspace or Enter
        /// translation that but_KeyPress applies.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cKey = e.KeyChar;
            this.SetKey(cKey, e);
        }


        /// <summary>
        /// Switches reading off, releases the device-level registration made in the constructor,
        /// and removes the Done subscription, undoing the constructor's setup.
        /// </summary>
        private void FrmInventura_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            this._scanner.UnRegisteredEventScanner();
            this.UnRegisterEventScanner();
        }

    }
}
