/*
 * Runs a scan-driven checking screen: the user confirms a server-supplied txtPozice value and then
 * a txtBox value by scanning, and digit keys 0 to 4 stand in for the five buttons. Every server
 * exchange is a BHTInventuraBox_V2 call picked by the action code in its fourth argument. Each
 * call is checked through nRetCode and reported with cisChyba.GetErrText. FrmInventura_Load
 * configures wsTerminal from properties the caller must set first, then fetches the first record.
 * The _scanner_Done subscription is removed while a child dialog that shares _scanner and
 * wsTerminal is open, and restored afterwards.
 */
namespace CyteNor
{
    using CallWebServicesProject;
    using DevTerminal.Library;
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms;
    using NERO.WindowsCE.Interop;

    /// <summary>
    /// Set szIPAdresa, szSluzba, nIDUser and nIDBht before the form is shown, because
    /// FrmInventura_Load reads them. The form ends with DialogResult OK after butPrerusit_Click
    /// succeeds or butNenalezen_Click reaches its last step. It ends with Cancel when the version
    /// check fails.
    /// </summary>
    public class FrmInventura_Big : Form
    {
        private string m_szHeslo;
        private string m_szUser;
        /// <summary>
        /// Sent as the first argument of every BHTInventuraBox_V2 call in this form.
        /// </summary>
        private int m_nIDUser;
        /// <summary>
        /// Sent as the second argument of every BHTInventuraBox_V2 call in this form.
        /// </summary>
        private int m_nIDBht;
        /// <summary>
        /// Written by the server through the eleventh ref output of each action-1 call, then sent
        /// as the task argument of the calls that follow.
        /// </summary>
        private int m_nIDTask;
        private int m_nTyp;
        /// <summary>
        /// The service name and address are handed to wsTerminal only in FrmInventura_Load, so
        /// changing them after load does not reconfigure wsTerminal.
        /// </summary>
        private string m_szSluzba;
        private string m_szIPAdresa;
        /// <summary>
        /// Turns nRetCode values into message text through GetErrText. It is created in the
        /// constructor before InitializeComponent and exposed read-only by cisChyba.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBox;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.TextBox txtPozice;
        private System.Windows.Forms.Label lblInfoInv;
        /// <summary>
        /// Constructed from wsTerminal in FrmInventura_Load right after InitializeWebService. The
        /// result of its CheckVersion decides whether the form stays open.
        /// </summary>
        private DevTerminal.Library.ValidVersion m_ValidVersion;
        /// <summary>
        /// Set from nOutIDInv whenever an action-1 call succeeds, and sent as the sixth argument of
        /// the following calls; it is zero until the first such success.
        /// </summary>
        public int m_nIDInventura;
        private System.Windows.Forms.Button butPozice;
        private System.Windows.Forms.Button butBox;
        private System.Windows.Forms.Button butNenalezen;
        private System.Windows.Forms.Button btnJinaPozice;
        public int m_nCarKod;
        /// <summary>
        /// Configured only in FrmInventura_Load (address, service name, InitializeWebService). The
        /// same instance is passed to FrmInventuraBox_Big and frmJinaPozice_Big.
        /// </summary>
        private TerminalWebService wsTerminal = new TerminalWebService();
        /// <summary>
        /// Created in the constructor and passed to both child dialogs, so this form and its
        /// dialogs work with one scanner object.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;
        private System.Globalization.CultureInfo m_cultureInfo;

        /// <summary>
        /// The scanner is set up in two steps: first the scanner's own RegisteredEventScanner, then
        /// RegisterEventScanner to attach _scanner_Done. FrmInventura_Big_Closed undoes both in
        /// reverse order.
        /// </summary>
        public FrmInventura_Big()
        {
            this.m_cisChyba = new DevTerminal.Library.CisChyba();
            this.InitializeComponent();
            this.m_nIDInventura = 0;
            this.m_nCarKod = 0;
            this._scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            this._scanner.RegisteredEventScanner();
            this.RegisterEventScanner();
        }

        /// <summary>
        /// Only defers to the base class; the scanner hooks are released in
        /// FrmInventura_Big_Closed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for a 638 by 425 client area. Both text boxes are ReadOnly, so their
        /// values come from server replies rather than typing. Each button caption starts with the
        /// digit that SetKey maps to it. but_KeyPress is attached only to txtPozice, txtBox,
        /// butPozice and butPrerusit, and the form itself uses frm_KeyPress.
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
            this.txtPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPozice.Location = new System.Drawing.Point(159, 156);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(390, 31);
            this.txtPozice.TabIndex = 4;
            this.txtPozice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(62, 156);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 31);
            this.label6.Text = "Pozice";
            // 
            // butPozice
            // 
            this.butPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPozice.Location = new System.Drawing.Point(4, 303);
            this.butPozice.Name = "butPozice";
            this.butPozice.Size = new System.Drawing.Size(149, 55);
            this.butPozice.TabIndex = 8;
            this.butPozice.Text = "&1 Další pozice";
            this.butPozice.Click += new System.EventHandler(this.butPozice_Click);
            this.butPozice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(62, 193);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 31);
            this.label1.Text = "Paleta";
            // 
            // txtBox
            // 
            this.txtBox.AcceptsTab = true;
            this.txtBox.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtBox.Location = new System.Drawing.Point(159, 193);
            this.txtBox.Name = "txtBox";
            this.txtBox.ReadOnly = true;
            this.txtBox.Size = new System.Drawing.Size(390, 31);
            this.txtBox.TabIndex = 5;
            this.txtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoInv
            // 
            this.lblInfoInv.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfoInv.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoInv.Location = new System.Drawing.Point(4, 0);
            this.lblInfoInv.Name = "lblInfoInv";
            this.lblInfoInv.Size = new System.Drawing.Size(631, 153);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(486, 364);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 55);
            this.butPrerusit.TabIndex = 9;
            this.butPrerusit.Text = "&0 Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butBox
            // 
            this.butBox.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butBox.Location = new System.Drawing.Point(242, 364);
            this.butBox.Name = "butBox";
            this.butBox.Size = new System.Drawing.Size(149, 55);
            this.butBox.TabIndex = 7;
            this.butBox.Text = "&2 Další pal";
            this.butBox.Click += new System.EventHandler(this.butBox_Click);
            // 
            // butNenalezen
            // 
            this.butNenalezen.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butNenalezen.Location = new System.Drawing.Point(4, 364);
            this.butNenalezen.Name = "butNenalezen";
            this.butNenalezen.Size = new System.Drawing.Size(149, 55);
            this.butNenalezen.TabIndex = 6;
            this.butNenalezen.Text = "&3 Není pal";
            this.butNenalezen.Click += new System.EventHandler(this.butNenalezen_Click);
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnJinaPozice.Location = new System.Drawing.Point(486, 303);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(149, 55);
            this.btnJinaPozice.TabIndex = 0;
            this.btnJinaPozice.Text = "&4 Nález palety";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // FrmInventura_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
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
            this.Name = "FrmInventura_Big";
            this.Text = "Inventura";
            this.Load += new System.EventHandler(this.FrmInventura_Load);
            this.Closed += new System.EventHandler(this.FrmInventura_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Attaches _scanner_Done to the scanner's Done event. It is paired with
        /// UnRegisterEventScanner around each child dialog so this form's handler does not run
        /// while a dialog is open.
        /// </summary>
        private void RegisterEventScanner()
        {
            this._scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(this._scanner_Done);
        }

        /// <summary>
        /// A newly built delegate still detaches the one added by RegisterEventScanner, because
        /// delegate equality compares target and method. If none is attached, the removal does
        /// nothing.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            this._scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(this._scanner_Done);
        }

        /// <summary>
        /// Backspace is ignored entirely. Enter on a button becomes that button's digit, so Enter
        /// on butPozice is treated like pressing 1 and runs butPozice_Click. In a text box, Enter
        /// moves focus from txtBox to txtPozice, or from txtPozice to butPrerusit. Any other key in
        /// a text box stops here without reaching SetKey. Any other key on a button, such as a
        /// typed digit, goes to SetKey unchanged.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            if (cText != (char)Keys.Back)
            {
                // GetType is compared exactly, so a subclass of Button or TextBox would match
                // neither branch and would fall through to SetKey.
                if (cText == (char)Keys.Enter && sender.GetType() == typeof(System.Windows.Forms.Button))
                {
                    System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
                    if (btn == butPrerusit)
                        cText = '0';
                    else if (btn == butPozice)
                        cText = '1';
                    else if (btn == butBox)
                        cText = '2';
                    else if (btn == butNenalezen)
                        cText = '3';
                    else if (btn == btnJinaPozice)
                        cText = '4';
                }
                else
                {
                    if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
                    {
                        if (cText == (char)Keys.Enter)
                        {
                            System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;
                            if (txt == txtBox)
                            {
                                e.Handled = true;
                                txtPozice.Focus();
                            }
                            else if (txt == txtPozice)
                            {
                                e.Handled = true;
                                butPrerusit.Focus();
                            }
                        }
                        // Returning here keeps keys pressed while a text box has focus from
                        // triggering button actions.
                        return;
                    }
                }
                SetKey(cText, e);
            }
        }

        /// <summary>
        /// Maps a digit to its button. It focuses the button, calls that button's Click handler
        /// directly with the key event as EventArgs, and sets Handled so the digit goes no further.
        /// Example: '3' focuses butNenalezen and runs butNenalezen_Click, which first asks for
        /// confirmation. Characters other than 0 to 4 match no case and leave Handled as it was.
        /// </summary>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    butPrerusit.Focus();
                    butPrerusit_Click(butPrerusit, e);
                    e.Handled = true;
                    break;

                case '1':
                    butPozice.Focus();
                    butPozice_Click(butPozice, e);
                    e.Handled = true;
                    break;

                case '2':
                    butBox.Focus();
                    butBox_Click(butBox, e);
                    e.Handled = true;
                    break;

                case '3':
                    butNenalezen.Focus();
                    butNenalezen_Click(butNenalezen, e);
                    e.Handled = true;
                    break;

                case '4':
                    btnJinaPozice.Focus();
                    btnJinaPozice_Click(btnJinaPozice, e);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Form-level handler that passes every character straight to SetKey, without the Backspace
        /// and text box checks of but_KeyPress.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            SetKey(cText, e);
        }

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
            get
            {
                return m_szUser;
            }
            set
            {
                m_szUser = value;
            }
        }

        public int nIDUser
        {
            get
            {
                return m_nIDUser;
            }
            set
            {
                m_nIDUser = value;
            }
        }

        public int nIDBht
        {
            get
            {
                return m_nIDBht;
            }
            set
            {
                m_nIDBht = value;
            }
        }

        public int nTyp
        {
            get
            {
                return m_nTyp;
            }
            set
            {
                m_nTyp = value;
            }
        }

        public string szIPAdresa
        {
            get
            {
                return m_szIPAdresa;
            }
            set
            {
                m_szIPAdresa = value;
            }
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

        public int nIDTask
        {
            get
            {
                return m_nIDTask;
            }
            set
            {
                m_nIDTask = value;
            }
        }

        public DevTerminal.Library.CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }

        /// <summary>
        /// Reads and writes lblInfoInv.Text directly. This is the same text that CallInventuraBox
        /// searches for its marker.
        /// </summary>
        public string szInfo
        {
            get
            {
                return lblInfoInv.Text;
            }
            set
            {
                lblInfoInv.Text = value;
            }
        }

        /// <summary>
        /// Read-only view of txtBox.Text. _scanner_Done and butBox_Click fill it from szOutCislo,
        /// and the other handlers clear it.
        /// </summary>
        public string szBox
        {
            get
            {
                return txtBox.Text;
            }
        }

        /// <summary>
        /// Reads and writes txtPozice.Text, which the server replies to action-1 and action-9 calls
        /// fill.
        /// </summary>
        public string szPozice
        {
            get
            {
                return txtPozice.Text;
            }
            set
            {
                txtPozice.Text = value;
            }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            get
            {
                return m_cultureInfo;
            }
            set
            {
                m_cultureInfo = value;
            }
        }

        /// <summary>
        /// The steps run in order: size the form, configure and initialise wsTerminal, check the
        /// version, then request the first record with action code 1. After a server error the form
        /// stays open with its fields unfilled. Only a failed version check or an exception closes
        /// it.
        /// </summary>
        private void FrmInventura_Load(object sender, System.EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();

                wsTerminal.IPAdress = m_szIPAdresa;
                wsTerminal.ServiceName = m_szSluzba;
                wsTerminal.InitializeWebService();
                m_ValidVersion = new DevTerminal.Library.ValidVersion(wsTerminal);
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Results 0 and 3 let the form continue. Any other value sets Cancel and closes
                // the form before BHTInventuraBox_V2 is called.
                int nValid = m_ValidVersion.CheckVersion(assembly);
                if (nValid != 0 && nValid != 3)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                    return;
                }

                // Locals for the ref outputs. Most are overwritten by the call and then ignored.
                // nOutJ is passed for several outputs at once and is never read.
                int nRetCode = 0;
                int nIDTaskDoklad = 0;
                string szOutNazev = "";
                string szOutPozice = "";
                string szOutCislo = "";
                string szOutNazev2 = "";
                string szOutDatumDokl = "";
                string szOutCisloRef = "";
                string szOutZkratMeny = "";
                int nOutIDInv = 0;
                string szOutKodZboz = "";
                int nOutKod = 0;
                int nOutJ = 0;
                int nOutIDPol = 0;
                double fOutPocet = 0;

                // Action code 1 is sent with task 0 and inventory id 0. The eleventh ref output is
                // m_nIDTask itself, so the server's task id lands straight in the field and is
                // used by every later call, including the follow-up below.
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, nIDTaskDoklad, 1, 1, 0, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref m_nIDTask, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                if (nRetCode != 0)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                    // Only return code 76, after its message, gets a follow-up call with action
                    // code 10. That call sends the m_nIDTask just received and nOutIDInv. Its task
                    // output goes to the nIDTaskDoklad local, so m_nIDTask is not changed. If the
                    // follow-up also fails, the scanner beeps before the message is shown.
                    if (nRetCode == 76)
                    {
                        //vyvolat connect
                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 10, 1, nOutIDInv, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                            ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                            ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                        if (nRetCode != 0)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                        }
                    }
                }
                else
                {
                    // The returned id becomes m_nIDInventura, szOutNazev fills the info label and
                    // szOutPozice fills txtPozice. txtPozice gets focus, so the first scan is
                    // checked against it in _scanner_Done.
                    m_nIDInventura = nOutIDInv;
                    lblInfoInv.Text = szOutNazev;
                    txtPozice.Text = szOutPozice;
                    txtPozice.Focus();
                }
                // Scanning is enabled only after the initial exchange, on both the success and
                // error paths inside the try block. It is not enabled when the version check
                // returns early or an exception is caught.
                _scanner.EnableBar();
            }
            catch (System.Exception er)
            {
                // Any exception shows its own message and then a fixed connection warning, after
                // which the form closes.
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog, protože není signál!!",
                       "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                       System.Windows.Forms.MessageBoxDefaultButton.Button2);
                this.Close();
            }
        }

        /// <summary>
        /// Switches to full screen through FullScreen.StartFullScreen, then reduces the height by
        /// 20 pixels and keeps the width. A form that is 480 high after the call ends up 460 high.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            System.Drawing.Size size;

            FullScreen.StartFullScreen(this);
            size = this.Size;
            size.Height = this.Size.Height - 20;
            this.Size = size;
        }

        /// <summary>
        /// The bar is disabled first and re-enabled in the finally block, so scanning resumes even
        /// after an exception. What a scan means depends on focus. With txtPozice focused, the code
        /// must equal that text. With txtBox focused, it must equal the box text. With neither
        /// focused, the scan is ignored.
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                int nRetCode = 0;
                int nIDTaskDoklad = 0;

                string szOutNazev = "";
                string szOutPozice = "";
                string szOutCislo = "";
                string szOutNazev2 = "";
                string szOutDatumDokl = "";
                string szOutCisloRef = "";
                string szOutZkratMeny = "";
                int nOutIDInv = 0;
                string szOutKodZboz = "";
                int nOutKod = 0;
                int nOutJ = 0;
                int nOutIDPol = 0;
                double fOutPocet = 0;

                try
                {
                    if (txtPozice.Focused)
                    {
                        // The comparison is exact and case-sensitive. On a match, action code 2 is
                        // sent with the txtPozice value, and on success szOutCislo goes into
                        // txtBox and focus moves there, so the next scan is checked against it.
                        // Example: if txtPozice reads A-01, a scan of A-01 sends the call, while a
                        // scan of a-01 shows the mismatch message.
                        if (txtPozice.Text == e.ScannerCode)
                        {
                            wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 2, 1, m_nIDInventura, txtPozice.Text, "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                                ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                                ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                            if (nRetCode != 0)
                            {
                                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                                txtPozice.Focus();
                            }
                            else
                            {
                                txtBox.Text = szOutCislo;
                                txtBox.Focus();
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Špatná pozice!");
                            txtPozice.Focus();
                        }
                    }
                    else if (txtBox.Focused)
                    {
                        // A matching scan opens the dialog through CallInventuraBox; no server
                        // call is made at this point.
                        if (txtBox.Text == e.ScannerCode)
                        {
                            CallInventuraBox();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Špatné číslo palety!");
                            txtBox.Focus();
                        }
                    }
                }
                catch (System.Exception er)
                {
                    // Exceptions from the server call or the dialog are reported here, and the
                    // outer finally still re-enables the bar.
                    System.Windows.Forms.MessageBox.Show(er.Message);
                    System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!",
                           "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                           System.Windows.Forms.MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        private void ClearForm()
        {
            lblInfoInv.Text = "";
            txtBox.Text = "";
            txtPozice.Text = "";
            txtBox.Focus();
        }

        /// <summary>
        /// Opens FrmInventuraBox_Big modally with the shared scanner, the shared web service and a
        /// reference back to this form. This form's scan handler is detached for the dialog's
        /// lifetime and reattached after ShowDialog returns. A Retry result clears txtBox, and
        /// focus returns to txtPozice for every result.
        /// </summary>
        private void CallInventuraBox()
        {
            FrmInventuraBox_Big frmInvBox = new FrmInventuraBox_Big(_scanner, wsTerminal);
            frmInvBox.frmInventura = this;

            // IndexOf returns -1 only when the marker text is absent, so an occurrence at any
            // position sets bDisZbozi.
            int nPosKont = lblInfoInv.Text.IndexOf("Následná kontrola");
            if (nPosKont != -1)
            {
                frmInvBox.bDisZbozi = true;
            }

            // With the handler detached, scans made while the dialog is open do not also run
            // _scanner_Done on this form.
            UnRegisterEventScanner();
            System.Windows.Forms.DialogResult res;
            res = frmInvBox.ShowDialog();
            RegisterEventScanner();
            if (res == System.Windows.Forms.DialogResult.Retry)
            {
                txtBox.Text = "";
            }
            // Forms shown with ShowDialog are not disposed when they close, so the dialog is
            // disposed here once its result has been read.
            frmInvBox.Dispose();
            txtPozice.Focus();
        }

        /// <summary>
        /// Runs only on Yes; No is the default button. Action code 13 is sent with txtPozice. Only
        /// if it returns 0 is action code 9 sent to fetch the next record, which replaces the label
        /// and txtPozice and clears txtBox. Both calls reuse the same output locals.
        /// </summary>
        private void butPozice_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.DialogResult res;
            res = System.Windows.Forms.MessageBox.Show("Opravdu chcete kontrolu pozice vynechat a provést ji později?",
                "Inventura palet", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation,
                System.Windows.Forms.MessageBoxDefaultButton.Button2);
            if (res == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            int nRetCode = 0;
            int nIDTaskDoklad = 0;
            string szOutNazev = "";
            string szOutPozice = "";
            string szOutCislo = "";
            string szOutNazev2 = "";
            string szOutDatumDokl = "";
            string szOutCisloRef = "";
            string szOutZkratMeny = "";
            int nOutIDInv = 0;
            string szOutKodZboz = "";
            int nOutKod = 0;
            int nOutJ = 0;
            int nOutIDPol = 0;
            double fOutPocet = 0;

            try
            {
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 13, 1, m_nIDInventura, txtPozice.Text, "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                // A failure here stops before action code 9, leaving all fields unchanged.
                if (nRetCode != 0)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                    return;
                }

                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 9, 1, m_nIDInventura, txtPozice.Text, "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                if (nRetCode != 0)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                    txtPozice.Focus();
                }
                else
                {
                    lblInfoInv.Text = szOutNazev;
                    txtPozice.Text = szOutPozice;
                    txtPozice.Focus();
                    txtBox.Text = "";
                }
            }
            catch (System.Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!",
                       "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                       System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Requires a non-empty txtBox. Action code 14 is sent with the box value. If it succeeds,
        /// action code 2 is sent with txtPozice, the same request _scanner_Done sends after a
        /// matching scan. Its szOutCislo then replaces txtBox, and focus moves there for the next
        /// box scan.
        /// </summary>
        private void butBox_Click(object sender, System.EventArgs e)
        {
            if (txtBox.Text.Length != 0)
            {
                int nRetCode = 0;
                int nIDTaskDoklad = 0;
                string szOutNazev = "";
                string szOutPozice = "";
                string szOutCislo = "";
                string szOutNazev2 = "";
                string szOutDatumDokl = "";
                string szOutCisloRef = "";
                string szOutZkratMeny = "";
                int nOutIDInv = 0;
                string szOutKodZboz = "";
                int nOutKod = 0;
                int nOutJ = 0;
                int nOutIDPol = 0;
                double fOutPocet = 0;

                try
                {
                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 14, 1, m_nIDInventura, "", txtBox.Text, "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                        ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                        ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                    if (nRetCode != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                        return;
                    }

                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 2, 1, m_nIDInventura, txtPozice.Text, "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                        ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                        ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                    if (nRetCode != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                        txtPozice.Focus();
                    }
                    else
                    {
                        txtBox.Text = szOutCislo;
                        txtBox.Focus();
                    }
                }
                catch (System.Exception er)
                {
                    System.Windows.Forms.MessageBox.Show(er.Message);
                    System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!",
                           "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                           System.Windows.Forms.MessageBoxDefaultButton.Button2);
                }
            }
            else
                System.Windows.Forms.MessageBox.Show("Není zadána paleta!");
        }

        /// <summary>
        /// Sends action code 8 with 2 as the fifth argument, where every other call passes 1. On
        /// success DialogResult becomes OK, which ends a form shown with ShowDialog. On a server
        /// error or an exception the form stays open.
        /// </summary>
        private void butPrerusit_Click(object sender, System.EventArgs e)
        {
            int nRetCode = 0;
            int nIDTaskDoklad = 0;
            string szOutNazev = "";
            string szOutPozice = "";
            string szOutCislo = "";
            string szOutNazev2 = "";
            string szOutDatumDokl = "";
            string szOutCisloRef = "";
            string szOutZkratMeny = "";
            int nOutIDInv = 0;
            string szOutKodZboz = "";
            int nOutKod = 0;
            int nOutJ = 0;
            int nOutIDPol = 0;
            double fOutPocet = 0;

            try
            {
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 8, 2, m_nIDInventura, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                if (nRetCode != 0)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                    return;
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            catch (System.Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!",
                       "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                       System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Runs only on Yes. Action code 16 is sent with txtPozice and txtBox, and if it succeeds,
        /// action code 9 is sent with the same values. When action 9 returns 76, action code 10
        /// follows using the nOutIDInv from that reply, and the form then closes with OK. A 76 from
        /// action 10 is accepted as well.
        /// </summary>
        private void butNenalezen_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.DialogResult res;
            res = System.Windows.Forms.MessageBox.Show("Jste si jisti?",
                "Inventura palet", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation,
                System.Windows.Forms.MessageBoxDefaultButton.Button2);
            if (res == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            int nRetCode = 0;
            int nIDTaskDoklad = 0;
            string szOutNazev = "";
            string szOutPozice = "";
            string szOutCislo = "";
            string szOutNazev2 = "";
            string szOutDatumDokl = "";
            string szOutCisloRef = "";
            string szOutZkratMeny = "";
            int nOutIDInv = 0;
            string szOutKodZboz = "";
            int nOutKod = 0;
            int nOutJ = 0;
            int nOutIDPol = 0;
            double fOutPocet = 0;

            try
            {
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 16, 1, m_nIDInventura, txtPozice.Text, txtBox.Text, "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                if (nRetCode != 0)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                    return;
                }

                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 9, 1, m_nIDInventura, txtPozice.Text, txtBox.Text, "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                // Return code 0 loads the next position, 76 falls through to the message and the
                // follow-up call with action 10, and any other error is shown.
                if (nRetCode != 0 && nRetCode != 76)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                    return;
                }
                // Only return code 0 gets here, so the next record is loaded and the method
                // returns without closing the form.
                if (nRetCode != 76)
                {
                    lblInfoInv.Text = szOutNazev;
                    txtPozice.Text = szOutPozice;
                    txtBox.Text = "";
                    txtPozice.Focus();
                    return;
                }

                // The text for 76 is shown before the follow-up call, as FrmInventura_Load does.
                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));

                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 10, 1, nOutIDInv, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                if (nRetCode != 0 && nRetCode != 76)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                    return;
                }

                // DialogResult is set to OK before Close, so the caller sees OK as the result.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (System.Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!",
                       "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                       System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Calls NovaPozice only on Yes; No, the default button, returns without any server call.
        /// </summary>
        private void btnJinaPozice_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.DialogResult res;
            res = System.Windows.Forms.MessageBox.Show("Opravdu chcete přejít na jinou pozici?",
                "Inventura palet", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation,
                System.Windows.Forms.MessageBoxDefaultButton.Button2);
            if (res == System.Windows.Forms.DialogResult.Yes)
            {
                NovaPozice();
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// The scan handler is detached for the whole method and reattached in finally, so it is
        /// restored even after an exception. If frmJinaPozice_Big returns OK, its values are sent
        /// with action code 23. Whatever that returns, the fields are cleared and action code 1
        /// fetches the next record, with the same 76 and action-10 handling as FrmInventura_Load.
        /// Any other dialog result sends nothing.
        /// </summary>
        private void NovaPozice()
        {
            int nRetCode = 0;
            int nIDTaskDoklad = 0;
            string szOutNazev = "";
            string szOutPozice = "";
            string szOutCislo = "";
            string szOutNazev2 = "";
            string szOutDatumDokl = "";
            string szOutCisloRef = "";
            string szOutZkratMeny = "";
            int nOutIDInv = 0;
            string szOutKodZboz = "";
            int nOutKod = 0;
            int nOutJ = 0;
            int nOutIDPol = 0;
            double fOutPocet = 0;
            try
            {
                UnRegisterEventScanner();

                frmJinaPozice_Big frmPoz = new frmJinaPozice_Big(_scanner, wsTerminal);
                frmPoz.frmInventura = this;

                System.Windows.Forms.DialogResult res;
                res = frmPoz.ShowDialog();
                if (res == System.Windows.Forms.DialogResult.OK)
                {
                    // The dialog's szPozice, szBox, szCisloZb, fPocetZb, szSarzeZb and szKodZb
                    // fill the string and number input slots; the remaining inputs are empty or
                    // zero.
                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 23, 1, m_nIDInventura,
                        frmPoz.szPozice, frmPoz.szBox, frmPoz.szCisloZb, frmPoz.fPocetZb, frmPoz.szSarzeZb, "", "", frmPoz.szKodZb, 0, 0, 0, 0, 0, 0,
                        ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                        ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);

                    if (nRetCode == 0)
                    {
                        txtPozice.Text = "";
                        txtBox.Text = "";
                        txtPozice.Focus();

                        // Unlike FrmInventura_Load, this action-1 call sends the current nIDTask
                        // instead of 0. m_nIDTask again receives the server's task id through the
                        // eleventh output.
                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, nIDTask, 1, 1, 0, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                            ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                            ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref m_nIDTask, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                        if (nRetCode != 0)
                        {
                            System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                            if (nRetCode == 76)
                            {
                                //vyvolat connect
                                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 10, 1, nOutIDInv, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                                if (nRetCode != 0)
                                {
                                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                                }
                            }
                        }
                        else
                        {
                            m_nIDInventura = nOutIDInv;
                            lblInfoInv.Text = szOutNazev;
                            txtPozice.Text = szOutPozice;
                            txtPozice.Focus();
                        }
                    }
                    else
                    {
                        // When action 23 fails, the fields are cleared and the error shown, and
                        // then the same action-1 refresh runs, so the screen moves on in either
                        // case.
                        txtPozice.Text = "";
                        txtBox.Text = "";
                        txtPozice.Focus();

                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                        txtPozice.Focus();

                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, nIDTask, 1, 1, 0, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                            ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                            ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref m_nIDTask, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                        if (nRetCode != 0)
                        {
                            System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                            if (nRetCode == 76)
                            {
                                //vyvolat connect
                                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(nIDUser, nIDBht, m_nIDTask, 10, 1, nOutIDInv, "", "", "", 0, "", "", "", "", 0, 0, 0, 0, 0, 0,
                                    ref szOutNazev, ref szOutPozice, ref szOutCislo, ref szOutNazev2, ref szOutDatumDokl, ref szOutCisloRef, ref szOutZkratMeny,
                                    ref nOutIDInv, ref szOutKodZboz, ref nOutKod, ref nIDTaskDoklad, ref nOutJ, ref nOutIDPol, ref fOutPocet, ref nOutJ, ref nOutJ, ref nOutJ, ref nOutJ, ref nRetCode);
                                if (nRetCode != 0)
                                {
                                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetCode));
                                }
                            }
                        }
                        else
                        {
                            m_nIDInventura = nOutIDInv;
                            lblInfoInv.Text = szOutNazev;
                            txtPozice.Text = szOutPozice;
                            txtPozice.Focus();
                        }
                    }
                }
                // Reached for every dialog result once the branch above finishes without an
                // exception.
                frmPoz.Dispose();
            }
            catch (System.Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!",
                       "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                       System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
            finally
            {
                RegisterEventScanner();
            }
        }

        /// <summary>
        /// Tears the scanner down in reverse order of the constructor: the bar is disabled, the
        /// scanner's own registration is undone, then _scanner_Done is detached.
        /// </summary>
        private void FrmInventura_Big_Closed(object sender, System.EventArgs e)
        {
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }
    }


}
