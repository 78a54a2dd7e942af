/*
 * Runs the handheld dialog for taking inventory of one box. On load it fills the damage-code list
 * from BHTCisSkoda.xml and asks the terminal web service for the expected item; the worker then
 * scans codes, types counts and batches, and saves. Every exchange goes through
 * BHTInventuraBox_V2, which takes the parent form's IDs, position and box, an operation number and
 * the field values. It returns the next item's fields and an error number through ref arguments.
 * Digit keys 0 to 4 act as shortcuts for the five action buttons, and flags set by the new-item
 * dialog decide which operations and batch checks butOK_Click applies.
 */
using System;
using System.Windows.Forms;

using CallWebServicesProject;
using NERO.WindowsCE.Interop;

namespace CyteNor
{
    /// <summary>
    /// Closes with OK after a successful Storno, after OK on an empty form, or when operation 10
    /// returns 0 or 76. Closes with Retry after operation 9 succeeds, once the returned position
    /// and info text have been copied into frmInventura.
    /// </summary>
    public class FrmInventuraBox_Big : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button butOK;

        string m_szNewKod;
        /// <summary>
        /// False from the constructor until it is set through bDisZbozi. Load reads it once to hide
        /// butNovy, and SetKey reads it on every '3'.
        /// </summary>
        bool m_bDisZbozi;
        /// <summary>
        /// The parent inventory form, set through frmInventura. It supplies the user, device, task
        /// and inventory IDs and the position and box for every service call, plus cisChyba for
        /// error texts. It also receives m_nCarKod and, on a Retry result, szPozice and szInfo.
        /// </summary>
        FrmInventura_Big m_frmInventura;
        /// <summary>
        /// Created in Load just before FillComboSkoda reads BHTCisSkoda.xml into it. Calling
        /// FillComboSkoda earlier would hit a null DataSet and end in its catch.
        /// </summary>
        public System.Data.DataSet m_dsCisSkoda;
        /// <summary>
        /// One entry per XML row, in file order, used as the combo's data source. Its nIDSkoda
        /// values are what SelectedValue matches: Load picks 9999, while CtiZbozi and the save
        /// replies pick the service's code or 0.
        /// </summary>
        public struCisSkoda[] dataStoreCisSkoda;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.TextBox txtKod;
        private System.Windows.Forms.TextBox txtPocet;
        private System.Windows.Forms.TextBox txtSarze;
        private System.Windows.Forms.ComboBox cboPoskozen;
        private System.Windows.Forms.TextBox txtCislo;
        private System.Windows.Forms.Button butDalsi;
        private System.Windows.Forms.Button butNenalezen;
        private System.Windows.Forms.Button butNovy;
        /// <summary>
        /// Service proxy handed in by the caller and passed on to FormKod_Big. Each
        /// BHTInventuraBox_V2 call returns its results through ref arguments, so the form waits for
        /// the reply before reacting.
        /// </summary>
        private TerminalWebService wsTerminal;
        /// <summary>
        /// True from a confirmed NoveZbozi dialog until operation 7 stores that item or the dialog
        /// is cancelled. While true, butOK_Click uses operation 7 instead of 4 and 5, and a scan
        /// accepted in txtKod leaves the batch editable.
        /// </summary>
        private bool m_NewZbozi = false;
        /// <summary>
        /// Set only by NoveZbozi when FormKod_Big reports bSarze; butOK_Click then refuses to save
        /// with an empty batch. A scan accepted for an expected item and a successful operation 7
        /// both clear it.
        /// </summary>
        private bool m_bMustSarzeZb = false;
        /// <summary>
        /// Only the value 2 changes behaviour in this form: backExpirace then checks the batch on
        /// Enter in txtSarze, on a scan into txtSarze and on save. The value comes from
        /// FormKod_Big.TypSberu and goes back to 0 after operation 7 succeeds.
        /// </summary>
        private int m_TypSberuKodu = 0;       //0-Bez sberu, 1-Narazove, 2-U_Expirace  

        /// <summary>
        /// The same scanner object is used by the caller and by FormKod_Big. This form only
        /// attaches its Done handler and turns the bar on and off; it does not dispose the scanner.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;

        /// <summary>
        /// The scan handler is attached here and removed in FrmInventuraBox_Big_Closed. Scanning
        /// itself is switched on only at the end of Load, after the first item has been requested.
        /// </summary>
        public FrmInventuraBox_Big(Scanner.InterfaceDevice.IScanner scanner, TerminalWebService wsTerminalService)
        {
            _scanner = scanner;

            RegisterEventScanner();

            wsTerminal = wsTerminalService;
            InitializeComponent();

            m_bDisZbozi = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the base class is released here; detaching from the scanner happens in the
            // Closed handler.
            base.Dispose(disposing);
        }
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.butOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.butStorno = new System.Windows.Forms.Button();
            this.butDalsi = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtCislo = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtKod = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtSarze = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cboPoskozen = new System.Windows.Forms.ComboBox();
            this.butNovy = new System.Windows.Forms.Button();
            this.butNenalezen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butOK
            // 
            this.butOK.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butOK.Location = new System.Drawing.Point(486, 336);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(149, 86);
            this.butOK.TabIndex = 15;
            this.butOK.Text = "&1 Ulož";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            this.butOK.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(62, 138);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 31);
            this.label1.Text = "Název";
            // 
            // txtNazev
            // 
            this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNazev.Location = new System.Drawing.Point(151, 138);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(440, 31);
            this.txtNazev.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(62, 286);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 31);
            this.label2.Text = "Škoda";
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(254, 382);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 40);
            this.butStorno.TabIndex = 16;
            this.butStorno.Text = "&0 Přeruš";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butDalsi
            // 
            this.butDalsi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butDalsi.Location = new System.Drawing.Point(3, 382);
            this.butDalsi.Name = "butDalsi";
            this.butDalsi.Size = new System.Drawing.Size(149, 40);
            this.butDalsi.TabIndex = 14;
            this.butDalsi.Text = "&2 Další zb";
            this.butDalsi.Click += new System.EventHandler(this.butDalsi_Click);
            this.butDalsi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfo.Location = new System.Drawing.Point(0, 2);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(635, 91);
            // 
            // txtCislo
            // 
            this.txtCislo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtCislo.Location = new System.Drawing.Point(151, 101);
            this.txtCislo.Name = "txtCislo";
            this.txtCislo.ReadOnly = true;
            this.txtCislo.Size = new System.Drawing.Size(440, 31);
            this.txtCislo.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(62, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 31);
            this.label4.Text = "Číslo";
            // 
            // txtKod
            // 
            this.txtKod.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtKod.Location = new System.Drawing.Point(151, 175);
            this.txtKod.Name = "txtKod";
            this.txtKod.ReadOnly = true;
            this.txtKod.Size = new System.Drawing.Size(440, 31);
            this.txtKod.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(62, 175);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 31);
            this.label5.Text = "Kód";
            // 
            // txtPocet
            // 
            this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new System.Drawing.Point(151, 212);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(440, 31);
            this.txtPocet.TabIndex = 3;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(62, 212);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 31);
            this.label6.Text = "Počet";
            // 
            // txtSarze
            // 
            this.txtSarze.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtSarze.Location = new System.Drawing.Point(151, 249);
            this.txtSarze.Name = "txtSarze";
            this.txtSarze.ReadOnly = true;
            this.txtSarze.Size = new System.Drawing.Size(440, 31);
            this.txtSarze.TabIndex = 4;
            this.txtSarze.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(62, 249);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 31);
            this.label7.Text = "Šarže";
            // 
            // cboPoskozen
            // 
            this.cboPoskozen.Enabled = false;
            this.cboPoskozen.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.cboPoskozen.Location = new System.Drawing.Point(151, 286);
            this.cboPoskozen.Name = "cboPoskozen";
            this.cboPoskozen.Size = new System.Drawing.Size(440, 31);
            this.cboPoskozen.TabIndex = 5;
            this.cboPoskozen.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butNovy
            // 
            this.butNovy.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butNovy.Location = new System.Drawing.Point(254, 336);
            this.butNovy.Name = "butNovy";
            this.butNovy.Size = new System.Drawing.Size(149, 40);
            this.butNovy.TabIndex = 13;
            this.butNovy.Text = "&3 Nové zb.";
            this.butNovy.Click += new System.EventHandler(this.butNovy_Click);
            // 
            // butNenalezen
            // 
            this.butNenalezen.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butNenalezen.Location = new System.Drawing.Point(3, 336);
            this.butNenalezen.Name = "butNenalezen";
            this.butNenalezen.Size = new System.Drawing.Size(149, 40);
            this.butNenalezen.TabIndex = 11;
            this.butNenalezen.Text = "&4 Není zb.";
            this.butNenalezen.Click += new System.EventHandler(this.butNenalezen_Click);
            // 
            // FrmInventuraBox_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.txtCislo);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtKod);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.txtSarze);
            this.Controls.Add(this.cboPoskozen);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.butNenalezen);
            this.Controls.Add(this.butNovy);
            this.Controls.Add(this.butDalsi);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmInventuraBox_Big";
            this.Text = "Inventura palet";
            this.Load += new System.EventHandler(this.FrmInventuraBox_Load);
            this.Closed += new System.EventHandler(this.FrmInventuraBox_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

		}
		#endregion

        #region Event methods

        /// <summary>
        /// Each call adds one subscription, so calls must pair with UnRegisterEventScanner. Two
        /// Register calls in a row would make a single scan run _scanner_Done twice.
        /// </summary>
        void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removal works with a fresh delegate instance because C# delegates compare equal when
        /// their target and method match. Called while FormKod_Big is open and when this form
        /// closes.
        /// </summary>
        void UnRegisterEventScanner()
        {
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Key presses that reach the form itself go straight to SetKey, so digits 0 to 4 act as
        /// button shortcuts there.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            SetKey(cText, e);
        }

        /// <summary>
        /// Handles keys for the three action buttons wired to it, txtSarze and cboPoskozen. On a
        /// button, Enter becomes that button's digit, and any other character passes to SetKey
        /// unchanged, so pressing '2' while butOK has focus runs butDalsi. Text boxes return before
        /// SetKey, so digits typed into txtSarze stay text. The combo box is neither a Button nor a
        /// TextBox, so digits typed there act as shortcuts too.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;

            // Returning without setting Handled leaves Backspace to the control's normal editing.
            if (cText == (char)Keys.Back)
                return;

            // Example: Enter on butStorno becomes '0', which SetKey turns into butStorno_Click,
            // the same as a tap on the button.
            if (cText == (char)Keys.Enter && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                System.Windows.Forms.Button but = (System.Windows.Forms.Button)sender;
                if (but == butNenalezen) cText = '4';
                if (but == butDalsi) cText = '2';
                else if (but == butNovy) cText = '3';
                else if (but == butOK) cText = '1';
                else if (but == butStorno) cText = '0';
            }
            else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                // Only Enter moves between fields or saves. Other keys in a text box are left
                // alone, apart from the txtPocet digit filter.
                if (cText == (char)Keys.Enter)
                {
                    System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;
                    if (txt == txtPocet)
                    {
                        // KeyChar is Enter here, so this test is always true.
                        if (!Char.IsDigit(e.KeyChar))
                        {
                            if (txtSarze.ReadOnly == false)
                            {
                                txtSarze.Focus();
                                txtSarze.SelectAll();
                            }
                            else
                            {
                                e.Handled = true;
                                butOK_Click(this, e);
                            }
                        }
                    }
                    else if (txt == txtSarze)
                    {
                        // With expiry collection, Enter is refused until backExpirace accepts the
                        // batch. The text is selected so the worker can retype it at once, and
                        // Handled keeps the Enter from reaching the box.
                        if (m_TypSberuKodu == 2)
                        {
                            if (backExpirace(txtSarze.Text) == false)
                            {
                                txtSarze.Focus();
                                txtSarze.SelectAll();
                                e.Handled = true;
                                return;
                            }
                        }
                        // Once the batch is accepted, focus moves to the damage list if it is
                        // enabled; otherwise this Enter runs butOK_Click directly.
                        if (cboPoskozen.Enabled == true)
                        {
                            cboPoskozen.Focus();
                        }
                        else
                        {
                            e.Handled = true;
                            butOK_Click(this, e);
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;
                    if (txt == txtPocet)
                    {
                        if (!Char.IsDigit(e.KeyChar))
                        {
                            e.Handled = true;
                        }
                    } 
                }
                // Text boxes stop here, so none of their keys is treated as a shortcut.
                return;
            }

            SetKey(cText, e);
        }

        /// <summary>
        /// Maps '0' to Storno, '1' to OK, '2' to Dalsi, '3' to Novy and '4' to Nenalezen; any other
        /// character does nothing and stays unhandled. Focus moves to the button before its handler
        /// runs, so a handler that sets focus itself, as a successful save does, has the last word.
        /// The key event arguments are passed on as the click's EventArgs.
        /// </summary>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    butStorno.Focus();
                    butStorno_Click(this, e);
                    e.Handled = true;
                    break;
                case '1':
                    butOK.Focus();
                    butOK_Click(this, e);
                    e.Handled = true;
                    break;
                case '2':
                    butDalsi.Focus();
                    butDalsi_Click(this, e);
                    e.Handled = true;
                    break;
                case '3':
                    // Without this check the '3' key would still open the new-item dialog while
                    // butNovy is hidden. The key is also left unhandled in that case.
                    if (m_bDisZbozi) break;
                    butNovy.Focus();
                    butNovy_Click(this, e);
                    e.Handled = true;
                    break;
                case '4':
                    butNenalezen.Focus();
                    butNenalezen_Click(this, e);
                    e.Handled = true;
                    break;
            }

        }
        #endregion

        #region Help method

        /// <summary>
        /// Must be set before the form loads. CtiZbozi, run from Load, reads the parent's IDs,
        /// position and box immediately, and every handler looks up error texts through its
        /// cisChyba.
        /// </summary>
        public FrmInventura_Big frmInventura
        {
            get { return m_frmInventura; }
            set { m_frmInventura = value; }
        }


        /// <summary>
        /// Read once in Load for butNovy's visibility. A later change still affects the '3'
        /// shortcut in SetKey but does not show or hide the button.
        /// </summary>
        public bool bDisZbozi
        {
            get { return m_bDisZbozi; }
            set { m_bDisZbozi = value; }
        }

        #endregion

        #region form load
        /// <summary>
        /// Steps run in a fixed order: size the form, bind the damage list, hide butNovy if needed,
        /// load the first item, then switch the scanner bar on. The list must be bound before
        /// CtiZbozi so the damage code in the reply can select an entry. The bar comes last so that
        /// no scan is handled before the fields hold an item.
        /// </summary>
        private void FrmInventuraBox_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            //cboPoskozen
            m_dsCisSkoda = new System.Data.DataSet();
            FillComboSkoda();

            // When bDisZbozi is set, adding unknown items is hidden, and SetKey ignores the '3'
            // key.
            if (m_bDisZbozi)
                butNovy.Visible = false;

            // CtiZbozi calls Close itself when the service answers with an error number.
            CtiZbozi();
            m_NewZbozi = false;

            _scanner.EnableBar();
        }

        /// <summary>
        /// FullScreen.StartFullScreen comes from another library. Whatever size it leaves, the
        /// height is then cut by 20 pixels and the width kept, so a 640 by 480 form would become
        /// 640 by 460.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            System.Drawing.Size size = new System.Drawing.Size(Size.Width, Size.Height - 20);
            this.Size = size;
        }
        #endregion

        #region readdata
        /// <summary>
        /// Asks the service with operation 3 for the item to count in this box, sending empty item
        /// fields, and copies the reply into the form. On an error number it shows the parent's
        /// text and closes the form. Any exception ends in the catch with two messages. Called from
        /// Load and after successful Dalsi and Nenalezen calls.
        /// </summary>
        private void CtiZbozi()
        {
            // These locals mirror the ref outputs of BHTInventuraBox_V2. C# requires ref arguments
            // to be assigned before the call, which is why each handler resets the whole set
            // before calling.
            int nErr;

            string szLblText;
            string szPozice;
            string szCisloZboziKod;
            string szCislo;
            string szSarze;
            string szKod;
            string szNazev;
            int nPom;
            string szSkoda;
            int nCarKod;
            int TypKodu;
            int reqTime;
            int actTime;
            double TimeTotal;
            int nPercent;
            int nTimeSec;
            int nTimeMinute;
            int nTimeHour;

            try
            {
                nErr = 0;
                szLblText = "";

                szPozice = "";
                szCisloZboziKod = "";
                szCislo = "";
                szSarze = "";
                szKod = "";
                szNazev = "";
                nPom = 0;
                szSkoda = "";
                nCarKod = 0;
                TypKodu = 0;
                reqTime = 0;
                actTime = 0;
                TimeTotal = 0;
                nPercent = 0;
                nTimeSec = 0;
                nTimeMinute = 0;
                nTimeHour = 0;

                m_szNewKod = "";

                // Arguments in order: the parent's user, device and task IDs; the operation
                // number; the constant 1 (2 in butStorno_Click and butNenalezen_Click); the
                // inventory ID, position and box; then item number, count, batch, damage code,
                // item code and scanned code; six zeros; and the ref outputs ending with the error
                // number.
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                             frmInventura.nIDBht,
                                                             frmInventura.nIDTask,
                                                             3,         //Ask
                                                             1,
                                                             frmInventura.m_nIDInventura,
                                                             frmInventura.szPozice,
                                                             frmInventura.szBox,
                                                             "",
                                                             0,
                                                             "",
                                                             "",
                                                             "",
                                                             "",
                                                             0,0,0,0,0,0,
                                                             ref szLblText,
                                                             ref szPozice,
                                                             ref szCisloZboziKod,
                                                             ref szCislo,
                                                             ref szSarze,
                                                             ref szKod,
                                                             ref szNazev,
                                                             ref nPom,
                                                             ref szSkoda,
                                                             ref nCarKod,
                                                             ref TypKodu,
                                                             ref reqTime,
                                                             ref actTime,
                                                             ref TimeTotal,
                                                             ref nPercent,
                                                             ref nTimeSec,
                                                             ref nTimeMinute,
                                                             ref nTimeHour,
                                                             ref nErr);

                // Any non-zero nErr is turned into text through the parent's cisChyba table.
                if (nErr != 0)
                {
                    System.Windows.Forms.MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                    // Close does not end this method: the focus and nCarKod lines below still run.
                    Close();
                }
                else
                {
                    // The reply describes the item to count, and lblInfo shows the service's own
                    // information text above the fields.
                    lblInfo.Text = szLblText;
                    txtCislo.Text = szCislo;
                    txtNazev.Text = szNazev;
                    txtKod.Text = szKod;
                    txtSarze.Text = szSarze;
                    // An empty damage code selects value 0, and a code such as "12" selects 12. A
                    // non-numeric code makes Convert.ToInt32 throw, which the catch reports after
                    // the text fields above have already been filled.
                    cboPoskozen.SelectedValue = (szSkoda.Length > 0) ? Convert.ToInt32(szSkoda) : 0;
                    // The parent is updated with this item's nCarKod here and after every
                    // successful save reply.
                    frmInventura.m_nCarKod = nCarKod;
                }

                txtPocet.Focus();
                // nCarKod 1 locks count, batch and damage and moves focus from the count to
                // txtKod, so the item's code must be scanned first. A scan accepted by operation
                // 11 in _scanner_Done unlocks txtPocet, as do NoveZbozi and a later CtiZbozi reply
                // with another nCarKod. Any other value leaves the count editable with focus on
                // it.
                if (nCarKod == 1)
                {
                    txtPocet.ReadOnly = true;
                    txtSarze.ReadOnly = true;
                    cboPoskozen.Enabled = false;
                    txtKod.Focus();
                }
                else
                    txtPocet.ReadOnly = false;            

            }
            catch (Exception e2)
            {
                // The exception text comes first, then a fixed connection message; the form stays
                // open.
                System.Windows.Forms.MessageBox.Show(e2.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }
        #endregion

        #region combo
        /// <summary>
        /// Reads damage codes from BHTCisSkoda.xml in the executable's folder. Each row becomes a
        /// struCisSkoda entry, with column 0 as the ID and column 1 as the description. The combo
        /// is then bound to the array and ID 9999 preselected. Returns true on success; any
        /// exception, such as a missing file, shows its message and leads to false.
        /// </summary>
        public bool FillComboSkoda()
        {
            try
            {
                int countSkoda;
                System.Data.DataTable dtSkoda;
                System.Data.DataRow drSkoda;
                string path;
                object obj;

                try
                {
                    countSkoda = 0;

                    // The directory of the executing assembly's location is the program folder.
                    path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    // ReadXml throws when the file is missing or malformed, so those cases reach
                    // the catch.
                    m_dsCisSkoda.ReadXml(path + "\\BHTCisSkoda.xml");

                    // Only the first table of the file is used.
                    dtSkoda = m_dsCisSkoda.Tables[0];

                    if (dtSkoda != null)
                    {
                        countSkoda = dtSkoda.Rows.Count;
                        // The array is sized to the row count, so an empty table gives an empty
                        // list.
                        dataStoreCisSkoda = new struCisSkoda[countSkoda];
                    }
                    else
                    {
                        MessageBox.Show("Chybi soubor BHTCisSkoda.xml");
                        return false;
                    }

                    for (int i = 0; countSkoda > i; i++)
                    {
                        drSkoda = m_dsCisSkoda.Tables[0].Rows[i];

                        // A cell is used only when it holds a string or an Int32, so DBNull leaves
                        // the field at its default. A string that is not a number makes
                        // Convert.ToInt32 throw and stops the whole fill.
                        obj = drSkoda[0];
                        if (obj != null && (obj.GetType() == typeof(string) || obj.GetType() == typeof(Int32)))
                            dataStoreCisSkoda[i].nIDSkoda = Convert.ToInt32(obj);

                        obj = drSkoda[1];
                        if (obj.GetType() == typeof(string)
                            || obj.GetType() == typeof(Int32))
                        {
                            // The description is prefixed with its ID, so ID 123 with text "dent"
                            // shows "123 dent", while the 9999 entry gets four spaces instead.
                            // Save calls send the first three characters of the shown text as the
                            // damage code: "123" for the first entry and three spaces for the 9999
                            // entry.
                            if (dataStoreCisSkoda[i].nIDSkoda != 9999)
                                dataStoreCisSkoda[i].szText = dataStoreCisSkoda[i].nIDSkoda.ToString() + " " + obj.ToString();
                            else
                                dataStoreCisSkoda[i].szText = "    " + obj.ToString();
                        }
                    }

                    // ValueMember and DisplayMember name struCisSkoda members as strings, so
                    // renaming those members also requires changing these two strings.
                    cboPoskozen.DataSource = dataStoreCisSkoda;
                    cboPoskozen.ValueMember = "nIDSkoda";
                    cboPoskozen.DisplayMember = "szText";

                    cboPoskozen.SelectedValue = 9999;

                    cboPoskozen.Refresh();

                    return true;
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("FillComboSkoda zachycena chyba:" + e.Message, " FillComboSkoda");
                }
            }
            finally
            {
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Handles one scan. The bar is switched off at once and back on in the finally, so
        /// scanning stays off during the service call and comes back even after an exception. The
        /// focused field decides the effect. In txtKod the code goes to the service as operation 11
        /// with the current item number; in txtSarze it becomes the batch; with focus anywhere else
        /// the scan is dropped.
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                //cte kod
                int nErr;
                string szLblText;
                string szPozice;
                string szCisloZboziKod;
                string szCislo;
                string szSarze;
                string szKod;
                string szNazev;
                int nPom;
                string szSkoda;
                int nCarKod;
                int TypKodu;
                int reqTime;
                int actTime;
                double TimeTotal;
                int nPercent;
                int nTimeSec;
                int nTimeMinute;
                int nTimeHour;

                string szEAN;
                string szData;
                int i;

                try
                {
                    // This path runs only while txtKod has focus, which the code gives it after a
                    // reply with nCarKod 1 or after a refused scan.
                    if (txtKod.Focused)
                    {

                        nErr = 0;
                        szLblText = "";
                        szPozice = "";
                        szCisloZboziKod = "";
                        szCislo = "";
                        szSarze = "";
                        szKod = "";
                        szNazev = "";
                        nPom = 0;
                        szSkoda = "";
                        nCarKod = 0;
                        TypKodu = 0;
                        reqTime = 0;
                        actTime = 0;
                        TimeTotal = 0;
                        nPercent = 0;
                        nTimeSec = 0;
                        nTimeMinute = 0;
                        nTimeHour = 0;
                        m_szNewKod = "";
                        szEAN = "";

                        szData = e.ScannerCode;
                        // Characters outside the JeZnakKodu set are dropped from the scanned code
                        // before it goes to the service. For example, a scan containing a control
                        // character is sent without that character.
                        for (i = 0; i < szData.Length; i++)
                            if (JeZnakKodu(szData.Substring(i, 1)) == true)
                                szEAN += szData.Substring(i, 1);

                        // Only txtCislo and the filtered szEAN carry data in operation 11; count,
                        // batch, damage and item code are sent empty.
                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                         frmInventura.nIDBht,
                                                                         frmInventura.nIDTask,
                                                                         11,
                                                                         1,
                                                                         frmInventura.m_nIDInventura,
                                                                         frmInventura.szPozice,
                                                                         frmInventura.szBox,
                                                                         txtCislo.Text,
                                                                         0,
                                                                         "",
                                                                         "",
                                                                         "",
                                                                         szEAN,
                                                                         0,0,0,0,0,0,
                                                                         ref szLblText,
                                                                         ref szPozice,
                                                                         ref szCisloZboziKod,
                                                                         ref szCislo,
                                                                         ref szSarze,
                                                                         ref szKod,
                                                                         ref szNazev,
                                                                         ref nPom,
                                                                         ref szSkoda,
                                                                         ref nCarKod,
                                                                         ref TypKodu,
                                                                         ref reqTime,
                                                                         ref actTime,
                                                                         ref TimeTotal,
                                                                         ref nPercent,
                                                                         ref nTimeSec,
                                                                         ref nTimeMinute,
                                                                         ref nTimeHour,
                                                                         ref nErr);
                        // A refused scan leaves the count locked and returns focus to txtKod so
                        // the worker can scan again.
                        if (nErr != 0)
                        {
                            System.Windows.Forms.MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                            txtKod.Focus();
                        }
                        else
                        {
                            // An accepted scan unlocks the count. A hand-added item keeps its
                            // batch editable. For an expected item, batch and damage are locked
                            // and the batch requirement from NoveZbozi is cleared.
                            txtPocet.ReadOnly = false;
                            if (m_NewZbozi == true)
                            {
                                txtSarze.ReadOnly = false;
                            }
                            else
                            {
                                txtSarze.ReadOnly = true;
                                cboPoskozen.Enabled = false;
                                m_bMustSarzeZb = false;
                            }

                            txtPocet.Focus();
                        }
                    }
                    else if (txtSarze.Focused)
                    {
                        // Only with expiry collection is the scanned batch checked. A rejected
                        // code leaves txtSarze as it was, with focus kept and backExpirace's
                        // message already shown. Otherwise the raw scan, without the character
                        // filter used for txtKod, replaces the batch.
                        if (m_TypSberuKodu == 2)
                        {
                            if (backExpirace(e.ScannerCode) == false)
                            {
                                txtSarze.Focus();
                            }
                            else
                                txtSarze.Text = e.ScannerCode;
                        }
                        else
                            txtSarze.Text = e.ScannerCode;
                    }
                }
                catch (Exception e2)
                {
                    // Same two messages as in CtiZbozi; the finally still switches the bar back
                    // on.
                    System.Windows.Forms.MessageBox.Show(e2.Message);
                    System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }

        }

        #region combo
        /// <summary>
        /// The form's scanner handler is detached while FormKod_Big is open, so scans go only to
        /// that dialog. The finally block reattaches it, with the bar that the dialog turns off,
        /// even if the dialog throws.
        /// </summary>
        private void NoveZbozi()
        {
            try
            {
                UnRegisterEventScanner();

                // The dialog gets the same scanner, service proxy and parent form. Its szKod,
                // szNazev, szCislo, bSarze and TypSberu are read only after it returns OK.
                FormKod_Big frmKod = new FormKod_Big(_scanner, this.wsTerminal);
                frmKod.frmInventura = frmInventura;
                if (frmKod.ShowDialog() == DialogResult.OK)
                {
                    // The chosen item replaces the one on screen, and count, batch and damage are
                    // reset, so nothing typed for the previous item travels with it.
                    m_szNewKod = frmKod.szKod;
                    txtKod.Text = frmKod.szKod;
                    txtNazev.Text = frmKod.szNazev;
                    txtCislo.Text = frmKod.szCislo;
                    txtPocet.Text = "";
                    txtSarze.Text = "";
                    cboPoskozen.SelectedValue = 0;

                    txtPocet.ReadOnly = false;
                    // From here on, the next save goes through operation 7 instead of operations 4
                    // and 5.
                    m_NewZbozi = true;
                    txtPocet.Focus();

                    // A product that needs a batch gets an editable batch box, the required-batch
                    // flag and the dialog's collection type. TypSberu 2, for example, makes the
                    // batch also pass backExpirace on Enter, scan and save.
                    if (frmKod.bSarze == true)
                    {
                        txtSarze.Enabled = true;
                        txtSarze.ReadOnly = false;
                        m_bMustSarzeZb = true;
                        m_TypSberuKodu = frmKod.TypSberu;
                    }
                    else
                    {
                        m_bMustSarzeZb = false;
                        txtSarze.Enabled = false;
                        txtSarze.ReadOnly = true;
                    }
                }
                else
                {
                    // Cancelling empties the five text fields. With number and name empty, the
                    // next OK press just closes the form with OK.
                    ClearForm();
                    m_NewZbozi = false;
                }
                // The dialog is disposed only after its results have been copied into this form.
                frmKod.Dispose();
            }
            catch (Exception e2)
            {
                System.Windows.Forms.MessageBox.Show(e2.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
            finally
            {
                RegisterEventScanner();
                _scanner.EnableBar();
            }
        }
        
        /// <summary>
        /// Empties the text fields only; lblInfo, the damage selection and the lock states keep
        /// their values.
        /// </summary>
        private void ClearForm()
        {
            txtKod.Text = "";
            txtNazev.Text = "";
            txtCislo.Text = "";
            txtPocet.Text = "";
            txtSarze.Text = "";
        }        
        #endregion

        #region on button
        /// <summary>
        /// Saves the count for the item on screen. Local checks run first: empty form, required
        /// batch, expiry format, count length and number. Then comes the service sequence:
        /// operations 4 and 5 for an expected item, or operation 7 for a hand-added one. On success
        /// the reply fills the form with the next item. Error 75 asks the worker: Yes leads to
        /// operation 9 and possibly 10, which can close the form, while No opens the new-item
        /// dialog. Also reached from the '1' shortcut and from Enter in txtSarze.
        /// </summary>
        protected virtual void butOK_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.DialogResult result;
            System.Windows.Forms.MessageBoxButtons btns = System.Windows.Forms.MessageBoxButtons.YesNo;
            int nErr;
            string szLblText;
            string szPozice;
            string szCisloZboziKod;
            string szCislo;
            string szSarze;
            string szKod;
            string szNazev;
            int nPom;
            string szSkoda;
            int nCarKod;
            int TypKodu;
            int reqTime;
            int actTime;
            double TimeTotal;
            int nPercent;
            int nTimeSec;
            int nTimeMinute;
            int nTimeHour;
            double dPocetKusu;

            // When both number and name are empty, there is no current item to save, so the form
            // closes with OK.
            if (txtCislo.Text == "" && txtNazev.Text == "")
            {
                this.DialogResult = DialogResult.OK;
                Close();
                return;
            }
            // This applies only to a new item whose product requires a batch. The flag is set in
            // NoveZbozi and cleared when the new item is saved or a scanned expected item is
            // accepted.
            if (m_bMustSarzeZb == true)
            {
                if (txtSarze.Text.Length == 0)
                {
                    MessageBox.Show("U daného zboží je nutné zadat sarži.");
                    txtSarze.Focus();
                    return;
                }
            }
            // Checked whenever the type is 2, even when the batch is optional: an empty batch
            // passes, but a typed one must be a valid date. Example: "250230" fails because 30
            // February does not exist.
            if (m_TypSberuKodu == 2)
            {
                if (backExpirace(txtSarze.Text) == false)
                {
                    txtSarze.Focus();
                    return;
                }
            }
            btns = System.Windows.Forms.MessageBoxButtons.YesNo;

            nErr = 0;

            szLblText = "";
            szPozice = "";
            szCisloZboziKod = "";
            szCislo = "";
            szSarze = "";
            szKod = "";
            szNazev = "";
            nPom = 0;
            szSkoda = "";
            nCarKod = 0;
            TypKodu = 0;
            reqTime = 0;
            actTime = 0;
            TimeTotal = 0;
            nPercent = 0;
            nTimeSec = 0;
            nTimeMinute = 0;
            nTimeHour = 0;

            // Counts longer than eight characters are refused before parsing, and nothing is sent:
            // "99999.99" passes, "123456789" does not.
            if (txtPocet.Text.Length > 8)
            {
                MessageBox.Show("Počet kusů mimo rozsah!");
            }
            else
            {
                dPocetKusu = 0;

                // IsDouble admits only numeric characters and dots, and Double.Parse rejects the
                // rest. Example: "2.5" gives 2.5. An empty count or "1.2.3" passes IsDouble but
                // makes Parse throw, so the catch shows the count message and nothing is saved.
                // Unlike the other buttons, an empty count is not read as 0 here.
                try
                {
                    if (IsDouble(txtPocet.Text) == true) {
                        // Parsing uses the invariant culture, so the typed dot is the decimal
                        // point whatever the device's culture.
                        dPocetKusu = Double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                    } else {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }

                // m_NewZbozi picks the path: false sends the expected item through operations 4
                // and 5, true sends the hand-added item through operation 7.
                if (m_NewZbozi == false)
                {
                    // Operation 4 carries the whole entry: item number, count, batch, the first
                    // three characters of the damage text and the item code. Every later call
                    // repeats these arguments, so a change to what is sent has to be made in each
                    // call of this method.
                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                    frmInventura.nIDBht,
                                                                    frmInventura.nIDTask,
                                                                    4,
                                                                    1,
                                                                    frmInventura.m_nIDInventura,
                                                                    frmInventura.szPozice,
                                                                    frmInventura.szBox,
                                                                    txtCislo.Text,
                                                                    dPocetKusu,
                                                                    txtSarze.Text,
                                                                    (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                    txtKod.Text,
                                                                    "",
                                                                    0, 0, 0, 0, 0, 0,
                                                                    ref szLblText,
                                                                    ref szPozice,
                                                                    ref szCisloZboziKod,
                                                                    ref szCislo,
                                                                    ref szSarze,
                                                                    ref szKod,
                                                                    ref szNazev,
                                                                    ref nPom,
                                                                    ref szSkoda,
                                                                    ref nCarKod,
                                                                    ref TypKodu,
                                                                    ref reqTime,
                                                                    ref actTime,
                                                                    ref TimeTotal,
                                                                    ref nPercent,
                                                                    ref nTimeSec,
                                                                    ref nTimeMinute,
                                                                    ref nTimeHour,
                                                                    ref nErr);
                    // Operation 5 runs only if 4 succeeded. When 4 returns 74, the worker is asked
                    // first, and 5 runs only on Yes. Any other error is shown.
                    if (nErr == 0)
                    {
                        // Operation 5 gets exactly the same arguments as operation 4.
                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                    frmInventura.nIDBht,
                                                                    frmInventura.nIDTask,
                                                                    5,
                                                                    1,
                                                                    frmInventura.m_nIDInventura,
                                                                    frmInventura.szPozice,
                                                                    frmInventura.szBox,
                                                                    txtCislo.Text,
                                                                    dPocetKusu,
                                                                    txtSarze.Text,
                                                                    (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                    txtKod.Text,
                                                                    "",
                                                                    0, 0, 0, 0, 0, 0,
                                                                    ref szLblText,
                                                                    ref szPozice,
                                                                    ref szCisloZboziKod,
                                                                    ref szCislo,
                                                                    ref szSarze,
                                                                    ref szKod,
                                                                    ref szNazev,
                                                                    ref nPom,
                                                                    ref szSkoda,
                                                                    ref nCarKod,
                                                                    ref TypKodu,
                                                                    ref reqTime,
                                                                    ref actTime,
                                                                    ref TimeTotal,
                                                                    ref nPercent,
                                                                    ref nTimeSec,
                                                                    ref nTimeMinute,
                                                                    ref nTimeHour,
                                                                    ref nErr);
                        // A zero reply carries the next item to count: its fields replace the
                        // screen and the count is emptied. nCarKod 1 again locks the inputs and
                        // sends focus to txtKod, while any other value just puts focus on the
                        // count.
                        if (nErr == 0)
                        {
                            lblInfo.Text = szLblText;
                            txtCislo.Text = szCislo;
                            txtNazev.Text = szNazev;
                            txtKod.Text = szKod;
                            txtSarze.Text = szSarze;
                            cboPoskozen.SelectedValue = (szSkoda.Length > 0) ? Convert.ToInt32(szSkoda) : 0;
                            txtPocet.Text = "";
                            m_szNewKod = "";
                            frmInventura.m_nCarKod = nCarKod;
                            if (nCarKod == 1)
                            {
                                txtPocet.ReadOnly = true;
                                txtSarze.ReadOnly = true;
                                cboPoskozen.Enabled = false;
                                txtKod.Focus();
                            }
                            else
                                txtPocet.Focus();
                        }
                        else if (nErr == 75)
                        {
                            // Error 75 becomes a Yes/No question with the service's text. No is
                            // the default button, so a bare Enter answers No.
                            result = System.Windows.Forms.MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr), "Inventura boxu", btns, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);

                            // Yes sends operation 9 with the same entry, and its reply decides
                            // whether the form closes.
                            if (result == DialogResult.Yes)
                            {
                                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                frmInventura.nIDBht,
                                                                                frmInventura.nIDTask,
                                                                                9, //dalsi
                                                                                1,
                                                                                frmInventura.m_nIDInventura,
                                                                                frmInventura.szPozice,
                                                                                frmInventura.szBox,
                                                                                txtCislo.Text,
                                                                                dPocetKusu,
                                                                                txtSarze.Text,
                                                                                (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                txtKod.Text,
                                                                                "",
                                                                                0, 0, 0, 0, 0, 0,
                                                                                ref szLblText,
                                                                                ref szPozice,
                                                                                ref szCisloZboziKod,
                                                                                ref szCislo,
                                                                                ref szSarze,
                                                                                ref szKod,
                                                                                ref szNazev,
                                                                                ref nPom,
                                                                                ref szSkoda,
                                                                                ref nCarKod,
                                                                                ref TypKodu,
                                                                                ref reqTime,
                                                                                ref actTime,
                                                                                ref TimeTotal,
                                                                                ref nPercent,
                                                                                ref nTimeSec,
                                                                                ref nTimeMinute,
                                                                                ref nTimeHour,
                                                                                ref nErr);
                                // Error 76 from operation 9 is shown and followed by operation 10.
                                // The form then closes with OK when operation 10 returns 0 or 76;
                                // otherwise it shows the error and stays open.
                                if (nErr == 76)
                                {
                                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                    frmInventura.nIDBht,
                                                                                    frmInventura.nIDTask,
                                                                                    10,     //Save
                                                                                    1,
                                                                                    frmInventura.m_nIDInventura,
                                                                                    frmInventura.szPozice,
                                                                                    frmInventura.szBox,
                                                                                    txtCislo.Text,
                                                                                    dPocetKusu,
                                                                                    txtSarze.Text,
                                                                                    (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                    txtKod.Text,
                                                                                    "",
                                                                                    0, 0, 0, 0, 0, 0,
                                                                                    ref szLblText,
                                                                                    ref szPozice,
                                                                                    ref szCisloZboziKod,
                                                                                    ref szCislo,
                                                                                    ref szSarze,
                                                                                    ref szKod,
                                                                                    ref szNazev,
                                                                                    ref nPom,
                                                                                    ref szSkoda,
                                                                                    ref nCarKod,
                                                                                    ref TypKodu,
                                                                                    ref reqTime,
                                                                                    ref actTime,
                                                                                    ref TimeTotal,
                                                                                    ref nPercent,
                                                                                    ref nTimeSec,
                                                                                    ref nTimeMinute,
                                                                                    ref nTimeHour,
                                                                                    ref nErr);
                                    if (nErr == 0 || nErr == 76)
                                    {
                                        this.DialogResult = DialogResult.OK;
                                        Close();
                                    }
                                    else
                                    {
                                        MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                    }
                                }
                                else if (nErr == 0)
                                {
                                    // A zero reply from operation 9 hands the returned position
                                    // and info text to the parent and closes with Retry.
                                    frmInventura.szPozice = szPozice;
                                    frmInventura.szInfo = szLblText;
                                    this.DialogResult = DialogResult.Retry;
                                    Close();
                                }
                                else
                                {
                                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                }

                            }
                            else
                            {
                                // No opens the new-item dialog. Confirming there makes the next
                                // save go through operation 7; cancelling clears the form.
                                NoveZbozi(); //jestli bude novy
                            }
                        }
                        else
                        {
                            // Any other error from operation 5 is shown, and the entry stays on
                            // screen.
                            MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                        }
                    }
                    else if (nErr == 74)
                    {
                        // No is the default here too; answering No sends nothing more and leaves
                        // the entry on screen.
                        result = System.Windows.Forms.MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr), "Inventura boxu", btns, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);

                        if (result == DialogResult.Yes)
                        {
                            // Its reply is handled the same way as the operation 5 reply in the
                            // branch above.
                            wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                        frmInventura.nIDBht,
                                                                        frmInventura.nIDTask,
                                                                        5,
                                                                        1,
                                                                        frmInventura.m_nIDInventura,
                                                                        frmInventura.szPozice,
                                                                        frmInventura.szBox,
                                                                        txtCislo.Text,
                                                                        dPocetKusu,
                                                                        txtSarze.Text,
                                                                        (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                        txtKod.Text,
                                                                        "",
                                                                        0, 0, 0, 0, 0, 0,
                                                                        ref szLblText,
                                                                        ref szPozice,
                                                                        ref szCisloZboziKod,
                                                                        ref szCislo,
                                                                        ref szSarze,
                                                                        ref szKod,
                                                                        ref szNazev,
                                                                        ref nPom,
                                                                        ref szSkoda,
                                                                        ref nCarKod,
                                                                        ref TypKodu,
                                                                        ref reqTime,
                                                                        ref actTime,
                                                                        ref TimeTotal,
                                                                        ref nPercent,
                                                                        ref nTimeSec,
                                                                        ref nTimeMinute,
                                                                        ref nTimeHour,
                                                                        ref nErr);

                            if (nErr == 0)
                            {
                                lblInfo.Text = szLblText;
                                txtCislo.Text = szCislo;
                                txtNazev.Text = szNazev;
                                txtKod.Text = szKod;
                                txtSarze.Text = szSarze;
                                cboPoskozen.SelectedValue = (szSkoda.Length > 0) ? Convert.ToInt32(szSkoda) : 0;
                                txtPocet.Text = "";
                                m_szNewKod = "";
                                frmInventura.m_nCarKod = nCarKod;
                                if (nCarKod == 1)
                                {
                                    txtPocet.ReadOnly = true;
                                    txtSarze.ReadOnly = true;
                                    txtKod.Focus();
                                }
                                else
                                    txtPocet.Focus();
                            }
                            else if (nErr == 75)
                            {
                                result = System.Windows.Forms.MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr), "Inventura boxu", btns, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);

                                if (result == DialogResult.Yes)
                                {
                                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                    frmInventura.nIDBht,
                                                                                    frmInventura.nIDTask,
                                                                                    9, //dalsi
                                                                                    1,
                                                                                    frmInventura.m_nIDInventura,
                                                                                    frmInventura.szPozice,
                                                                                    frmInventura.szBox,
                                                                                    txtCislo.Text,
                                                                                    dPocetKusu,
                                                                                    txtSarze.Text,
                                                                                    (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                    txtKod.Text,
                                                                                    "",
                                                                                    0, 0, 0, 0, 0, 0,
                                                                                    ref szLblText,
                                                                                    ref szPozice,
                                                                                    ref szCisloZboziKod,
                                                                                    ref szCislo,
                                                                                    ref szSarze,
                                                                                    ref szKod,
                                                                                    ref szNazev,
                                                                                    ref nPom,
                                                                                    ref szSkoda,
                                                                                    ref nCarKod,
                                                                                    ref TypKodu,
                                                                                    ref reqTime,
                                                                                    ref actTime,
                                                                                    ref TimeTotal,
                                                                                    ref nPercent,
                                                                                    ref nTimeSec,
                                                                                    ref nTimeMinute,
                                                                                    ref nTimeHour,
                                                                                    ref nErr);
                                    if (nErr == 76)
                                    {
                                        MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                        frmInventura.nIDBht,
                                                                                        frmInventura.nIDTask,
                                                                                        10,     //Save
                                                                                        1,
                                                                                        frmInventura.m_nIDInventura,
                                                                                        frmInventura.szPozice,
                                                                                        frmInventura.szBox,
                                                                                        txtCislo.Text,
                                                                                        dPocetKusu,
                                                                                        txtSarze.Text,
                                                                                        (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                        txtKod.Text,
                                                                                        "",
                                                                                        0, 0, 0, 0, 0, 0,
                                                                                        ref szLblText,
                                                                                        ref szPozice,
                                                                                        ref szCisloZboziKod,
                                                                                        ref szCislo,
                                                                                        ref szSarze,
                                                                                        ref szKod,
                                                                                        ref szNazev,
                                                                                        ref nPom,
                                                                                        ref szSkoda,
                                                                                        ref nCarKod,
                                                                                        ref TypKodu,
                                                                                        ref reqTime,
                                                                                        ref actTime,
                                                                                        ref TimeTotal,
                                                                                        ref nPercent,
                                                                                        ref nTimeSec,
                                                                                        ref nTimeMinute,
                                                                                        ref nTimeHour,
                                                                                        ref nErr);
                                        if (nErr == 0 || nErr == 76)
                                        {
                                            this.DialogResult = DialogResult.OK;
                                            Close();
                                        }
                                        else
                                        {
                                            MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                        }
                                    }
                                    else if (nErr == 0)
                                    {
                                        frmInventura.szPozice = szPozice;
                                        frmInventura.szInfo = szLblText;
                                        this.DialogResult = DialogResult.Retry;
                                        Close();
                                    }
                                    else
                                    {
                                        MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                    }

                                }
                                else
                                {
                                    NoveZbozi(); //jestli bude novy
                                }

                            }
                            else
                            {
                                MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                            }
                        }
                    }
                    else
                    {
                        // Any error from operation 4 other than 74 is shown, and nothing further
                        // is sent.
                        MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                    }
                }
                else
                {
                    // Operation 7 sends the hand-added item chosen in NoveZbozi, with the item
                    // code the dialog put into txtKod.
                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                    frmInventura.nIDBht,
                                                                    frmInventura.nIDTask,
                                                                    7,        //novy zbozi zadany rucne
                                                                    1,
                                                                    frmInventura.m_nIDInventura,
                                                                    frmInventura.szPozice,
                                                                    frmInventura.szBox,
                                                                    txtCislo.Text,
                                                                    dPocetKusu,
                                                                    txtSarze.Text,
                                                                    (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                    txtKod.Text,
                                                                    "",
                                                                    0, 0, 0, 0, 0, 0,
                                                                    ref szLblText,
                                                                    ref szPozice,
                                                                    ref szCisloZboziKod,
                                                                    ref szCislo,
                                                                    ref szSarze,
                                                                    ref szKod,
                                                                    ref szNazev,
                                                                    ref nPom,
                                                                    ref szSkoda,
                                                                    ref nCarKod,
                                                                    ref TypKodu,
                                                                    ref reqTime,
                                                                    ref actTime,
                                                                    ref TimeTotal,
                                                                    ref nPercent,
                                                                    ref nTimeSec,
                                                                    ref nTimeMinute,
                                                                    ref nTimeHour,
                                                                    ref nErr);
                    // A zero reply loads the next item in the same way as after operation 5.
                    if (nErr == 0)
                    {
                        lblInfo.Text = szLblText;
                        txtCislo.Text = szCislo;
                        txtNazev.Text = szNazev;
                        txtKod.Text = szKod;
                        txtSarze.Text = szSarze;
                        cboPoskozen.SelectedValue = (szSkoda.Length > 0) ? Convert.ToInt32(szSkoda) : 0;
                        txtPocet.Text = "";
                        m_szNewKod = "";
                        frmInventura.m_nCarKod = nCarKod;
                        if (nCarKod == 1)
                        {
                            txtPocet.ReadOnly = true;
                            txtSarze.ReadOnly = true;
                            cboPoskozen.Enabled = false;
                            txtKod.Focus();
                        }
                        else
                            txtPocet.Focus();

                        // The new item has been stored, so later saves go back to the
                        // expected-item path, without its batch rules.
                        m_NewZbozi = false;
                        m_bMustSarzeZb = false;
                        m_TypSberuKodu = 0;
                    }
                    else if (nErr == 75)
                    {
                        // The 75 handling repeats the expected-item path, so operations 9 and 10
                        // behave as described there.
                        result = System.Windows.Forms.MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr), "Inventura boxu", btns, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);

                        if (result == DialogResult.Yes)
                        {
                            wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                            frmInventura.nIDBht,
                                                                            frmInventura.nIDTask,
                                                                            9, //dalsi
                                                                            1,
                                                                            frmInventura.m_nIDInventura,
                                                                            frmInventura.szPozice,
                                                                            frmInventura.szBox,
                                                                            txtCislo.Text,
                                                                            dPocetKusu,
                                                                            txtSarze.Text,
                                                                            (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                            txtKod.Text,
                                                                            "",
                                                                            0, 0, 0, 0, 0, 0,
                                                                            ref szLblText,
                                                                            ref szPozice,
                                                                            ref szCisloZboziKod,
                                                                            ref szCislo,
                                                                            ref szSarze,
                                                                            ref szKod,
                                                                            ref szNazev,
                                                                            ref nPom,
                                                                            ref szSkoda,
                                                                            ref nCarKod,
                                                                            ref TypKodu,
                                                                            ref reqTime,
                                                                            ref actTime,
                                                                            ref TimeTotal,
                                                                            ref nPercent,
                                                                            ref nTimeSec,
                                                                            ref nTimeMinute,
                                                                            ref nTimeHour,
                                                                            ref nErr);
                            if (nErr == 76)
                            {
                                MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                frmInventura.nIDBht,
                                                                                frmInventura.nIDTask,
                                                                                10,     //Save
                                                                                1,
                                                                                frmInventura.m_nIDInventura,
                                                                                frmInventura.szPozice,
                                                                                frmInventura.szBox,
                                                                                txtCislo.Text,
                                                                                dPocetKusu,
                                                                                txtSarze.Text,
                                                                                (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                txtKod.Text,
                                                                                "",
                                                                                0, 0, 0, 0, 0, 0,
                                                                                ref szLblText,
                                                                                ref szPozice,
                                                                                ref szCisloZboziKod,
                                                                                ref szCislo,
                                                                                ref szSarze,
                                                                                ref szKod,
                                                                                ref szNazev,
                                                                                ref nPom,
                                                                                ref szSkoda,
                                                                                ref nCarKod,
                                                                                ref TypKodu,
                                                                                ref reqTime,
                                                                                ref actTime,
                                                                                ref TimeTotal,
                                                                                ref nPercent,
                                                                                ref nTimeSec,
                                                                                ref nTimeMinute,
                                                                                ref nTimeHour,
                                                                                ref nErr);
                                if (nErr == 0 || nErr == 76)
                                {
                                    this.DialogResult = DialogResult.OK;
                                    Close();
                                }
                                else
                                {
                                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                }
                                // Focus moves to butStorno whether or not the form closed. If the
                                // form is still open, Enter there maps to '0' and runs
                                // butStorno_Click.
                                butStorno.Focus();
                            }
                            else if (nErr == 0)
                            {
                                frmInventura.szPozice = szPozice;
                                frmInventura.szInfo = szLblText;
                                this.DialogResult = DialogResult.Retry;
                                Close();
                            }
                            else
                            {
                                MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                            }
                        }
                        else
                        {
                            // No reopens NoveZbozi: confirming replaces the item again, while
                            // cancelling clears the form and the hand-added flag.
                            NoveZbozi(); //jestli bude novy
                        }
                    }
                    else
                    {
                        MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                    }
                }
            }
        }

        /// <summary>
        /// Sends operation 8 (Storno) with 2 as the fifth argument, together with whatever entry is
        /// on screen. An empty count is sent as 0; a count that IsDouble rejects, or that Parse
        /// cannot read, stops with a message and sends nothing. Success closes the form with OK. A
        /// service error is shown and the form stays open, and an exception shows the two
        /// connection messages.
        /// </summary>
        protected virtual void butStorno_Click(object sender, System.EventArgs e)
        {
            int nErr;
            string szLblText;
            string szPozice;
            string szCisloZboziKod;
            string szCislo;
            string szSarze;
            string szKod;
            string szNazev;
            int nPom;
            string szSkoda;
            int nCarKod;
            int TypKodu;
            int reqTime;
            int actTime;
            double TimeTotal;
            int nPercent;
            int nTimeSec;
            int nTimeMinute;
            int nTimeHour;
            double dPocetKusu = 0;

            try
            {
                if (IsDouble(txtPocet.Text) == true) {
                    dPocetKusu = Double.Parse(txtPocet.Text == "" ? "0" : txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                } else {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            nErr = 0;
            szLblText = "";
          
            szPozice = "";
            szCisloZboziKod = "";
            szCislo = "";
            szSarze = "";
            szKod = "";
            szNazev = "";
            nPom = 0;
            szSkoda = "";
            nCarKod = 0;
            TypKodu = 0;
            reqTime = 0;
            actTime = 0;
            TimeTotal = 0;
            nPercent = 0;
            nTimeSec = 0;
            nTimeMinute = 0;
            nTimeHour = 0;

            try
            {
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                 frmInventura.nIDBht,
                                                                 frmInventura.nIDTask,
                                                                 8, //Storno
                                                                 2,
                                                                 frmInventura.m_nIDInventura,
                                                                 frmInventura.szPozice,
                                                                 frmInventura.szBox,
                                                                 txtCislo.Text,
                                                                 dPocetKusu,
                                                                 txtSarze.Text,
                                                                 (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                 txtKod.Text,
                                                                 "",
                                                                 0, 0, 0, 0, 0, 0,
                                                                 ref szLblText,
                                                                 ref szPozice,
                                                                 ref szCisloZboziKod,
                                                                 ref szCislo,
                                                                 ref szSarze,
                                                                 ref szKod,
                                                                 ref szNazev,
                                                                 ref nPom,
                                                                 ref szSkoda,
                                                                 ref nCarKod,
                                                                 ref TypKodu,
                                                                 ref reqTime,
                                                                 ref actTime,
                                                                 ref TimeTotal,
                                                                 ref nPercent,
                                                                 ref nTimeSec,
                                                                 ref nTimeMinute,
                                                                 ref nTimeHour,
                                                                 ref nErr);
                if (nErr != 0)
                {
                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                    Close();
                }            
            }
            catch (Exception e2)
            {
                System.Windows.Forms.MessageBox.Show(e2.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }
        
        /// <summary>
        /// Sends operation 15 with the entry on screen and, on success, reloads the item through
        /// CtiZbozi, which itself closes the form if operation 3 then fails. An empty count is sent
        /// as 0. Reached from butDalsi, from the '2' shortcut and from Enter on butDalsi.
        /// </summary>
        private void butDalsi_Click(object sender, System.EventArgs e)
        {
            int nErr;
            string szLblText;
            string szPozice;
            string szCisloZboziKod;
            string szCislo;
            string szSarze;
            string szKod;
            string szNazev;
            int nPom;
            string szSkoda;
            int nCarKod;
            int TypKodu;
            int reqTime;
            int actTime;
            double TimeTotal;
            int nPercent;
            int nTimeSec;
            int nTimeMinute;
            int nTimeHour;
            double dPocetKusu = 0;

            try
            {
                if (IsDouble(txtPocet.Text) == true) {
                    dPocetKusu = Double.Parse(txtPocet.Text == "" ? "0" : txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                } else {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            nErr = 0;
            szLblText = "";           
            szPozice = "";
            szCisloZboziKod = "";
            szCislo = "";
            szSarze = "";
            szKod = "";
            szNazev = "";
            nPom = 0;
            szSkoda = "";
            nCarKod = 0;
            TypKodu = 0;
            reqTime = 0;
            actTime = 0;
            TimeTotal = 0;
            nPercent = 0;
            nTimeSec = 0;
            nTimeMinute = 0;
            nTimeHour = 0;

            try
            {
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                 frmInventura.nIDBht,
                                                                 frmInventura.nIDTask,
                                                                 15, //dalsi
                                                                 1,
                                                                 frmInventura.m_nIDInventura,
                                                                 frmInventura.szPozice,
                                                                 frmInventura.szBox,
                                                                 txtCislo.Text,
                                                                 dPocetKusu,
                                                                 txtSarze.Text,
                                                                 (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                 txtKod.Text,
                                                                 "",
                                                                 0, 0, 0, 0, 0, 0,
                                                                 ref szLblText,
                                                                 ref szPozice,
                                                                 ref szCisloZboziKod,
                                                                 ref szCislo,
                                                                 ref szSarze,
                                                                 ref szKod,
                                                                 ref szNazev,
                                                                 ref nPom,
                                                                 ref szSkoda,
                                                                 ref nCarKod,
                                                                 ref TypKodu,
                                                                 ref reqTime,
                                                                 ref actTime,
                                                                 ref TimeTotal,
                                                                 ref nPercent,
                                                                 ref nTimeSec,
                                                                 ref nTimeMinute,
                                                                 ref nTimeHour,
                                                                 ref nErr);
                if (nErr != 0)
                {
                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                }
                else
                {
                    CtiZbozi();
                }                      
            }
            catch (Exception e2)
            {
                System.Windows.Forms.MessageBox.Show(e2.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Same action as the '3' shortcut, which SetKey ignores while bDisZbozi is set.
        /// </summary>
        protected virtual void butNovy_Click(object sender, System.EventArgs e)
        {
            this.NoveZbozi();
        }

        private void butBox_Click(object sender, System.EventArgs e)
        {
            int nErr;
            string szLblText;
            string szPozice;
            string szCisloZboziKod;
            string szCislo;
            string szSarze;
            string szKod;
            string szNazev;
            int nPom;
            string szSkoda;
            int nCarKod;
            int TypKodu;
            int reqTime;
            int actTime;
            double TimeTotal;
            int nPercent;
            int nTimeSec;
            int nTimeMinute;
            int nTimeHour;
            double dPocetKusu = 0;

            try
            {
                if (IsDouble(txtPocet.Text) == true) {
                    dPocetKusu = Double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                } else {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            nErr = 0;
            szLblText = "";
            
            szPozice = "";
            szCisloZboziKod = "";
            szCislo = "";
            szSarze = "";
            szKod = "";
            szNazev = "";
            nPom = 0;
            szSkoda = "";
            nCarKod = 0;
            TypKodu = 0;
            reqTime = 0;
            actTime = 0;
            TimeTotal = 0;
            nPercent = 0;
            nTimeSec = 0;
            nTimeMinute = 0;
            nTimeHour = 0;
            
            wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                 frmInventura.nIDBht,
                                                                 frmInventura.nIDTask,
                                                                 9, //dalsi
                                                                 1,
                                                                 frmInventura.m_nIDInventura,
                                                                 frmInventura.szPozice,
                                                                 frmInventura.szBox,
                                                                 txtCislo.Text,
                                                                 dPocetKusu,
                                                                 txtSarze.Text,
                                                                 (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                 txtKod.Text,
                                                                 "",
                                                                 0, 0, 0, 0, 0, 0,
                                                                 ref szLblText,
                                                                 ref szPozice,
                                                                 ref szCisloZboziKod,
                                                                 ref szCislo,
                                                                 ref szSarze,
                                                                 ref szKod,
                                                                 ref szNazev,
                                                                 ref nPom,
                                                                 ref szSkoda,
                                                                 ref nCarKod,
                                                                 ref TypKodu,
                                                                 ref reqTime,
                                                                 ref actTime,
                                                                 ref TimeTotal,
                                                                 ref nPercent,
                                                                 ref nTimeSec,
                                                                 ref nTimeMinute,
                                                                 ref nTimeHour,
                                                                 ref nErr);
            if (nErr == 76)
            {
                MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                frmInventura.nIDBht,
                                                                frmInventura.nIDTask,
                                                                10,     //Save
                                                                1,
                                                                frmInventura.m_nIDInventura,
                                                                frmInventura.szPozice,
                                                                frmInventura.szBox,
                                                                txtCislo.Text,
                                                                dPocetKusu,
                                                                txtSarze.Text,
                                                                (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                txtKod.Text,
                                                                "",
                                                                0, 0, 0, 0, 0, 0,
                                                                ref szLblText,
                                                                ref szPozice,
                                                                ref szCisloZboziKod,
                                                                ref szCislo,
                                                                ref szSarze,
                                                                ref szKod,
                                                                ref szNazev,
                                                                ref nPom,
                                                                ref szSkoda,
                                                                ref nCarKod,
                                                                ref TypKodu,
                                                                ref reqTime,
                                                                ref actTime,
                                                                ref TimeTotal,
                                                                ref nPercent,
                                                                ref nTimeSec,
                                                                ref nTimeMinute,
                                                                ref nTimeHour,
                                                                ref nErr);
                if (nErr == 0 || nErr == 76)
                {
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                }
                butStorno.Focus();                
            }
            else if (nErr == 0)
            {
                frmInventura.szPozice = szPozice;
                frmInventura.szInfo = szLblText;
                this.DialogResult = DialogResult.Retry;
            }
            else
            {
                MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
            }                     
        }

        /// <summary>
        /// Sends operation 16 with 2 as the fifth argument, as butStorno_Click does, then reloads
        /// the item through CtiZbozi on success. An empty count is sent as 0, and failures are
        /// reported as in butDalsi_Click. Reached from the button and from the '4' shortcut.
        /// </summary>
        private void butNenalezen_Click(object sender, System.EventArgs e)
        {
            int nErr;
            string szLblText;
            string szPozice;
            string szCisloZboziKod;
            string szCislo;
            string szSarze;
            string szKod;
            string szNazev;
            int nPom;
            string szSkoda;
            int nCarKod;
            int TypKodu;
            int reqTime;
            int actTime;
            double TimeTotal;
            int nPercent;
            int nTimeSec;
            int nTimeMinute;
            int nTimeHour;
            double dPocetKusu = 0;

            try
            {
                if (IsDouble(txtPocet.Text) == true) {
                    dPocetKusu = Double.Parse(txtPocet.Text == "" ? "0" : txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                } else {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            nErr = 0;
            szLblText = "";          
            szPozice = "";
            szCisloZboziKod = "";
            szCislo = "";
            szSarze = "";
            szKod = "";
            szNazev = "";
            nPom = 0;
            szSkoda = "";
            nCarKod = 0;
            TypKodu = 0;
            reqTime = 0;
            actTime = 0;
            TimeTotal = 0;
            nPercent = 0;
            nTimeSec = 0;
            nTimeMinute = 0;
            nTimeHour = 0;

            try
            {
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                 frmInventura.nIDBht,
                                                                 frmInventura.nIDTask,
                                                                 16, //neni zbozi
                                                                 2,
                                                                 frmInventura.m_nIDInventura,
                                                                 frmInventura.szPozice,
                                                                 frmInventura.szBox,
                                                                 txtCislo.Text,
                                                                 dPocetKusu,
                                                                 txtSarze.Text,
                                                                 (cboPoskozen.Text.Length > 0) ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                 txtKod.Text,
                                                                 "",
                                                                 0, 0, 0, 0, 0, 0,
                                                                 ref szLblText,
                                                                 ref szPozice,
                                                                 ref szCisloZboziKod,
                                                                 ref szCislo,
                                                                 ref szSarze,
                                                                 ref szKod,
                                                                 ref szNazev,
                                                                 ref nPom,
                                                                 ref szSkoda,
                                                                 ref nCarKod,
                                                                 ref TypKodu,
                                                                 ref reqTime,
                                                                 ref actTime,
                                                                 ref TimeTotal,
                                                                 ref nPercent,
                                                                 ref nTimeSec,
                                                                 ref nTimeMinute,
                                                                 ref nTimeHour,
                                                                 ref nErr);
                if (nErr != 0)
                {
                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));                
                }
                else
                {
                    CtiZbozi();
                }
            }
            catch (Exception e2)
            {
                System.Windows.Forms.MessageBox.Show(e2.Message);
                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        #endregion

        #region ostatni
        /// <summary>
        /// Called once per scanned character in _scanner_Done. Returns true when the character is
        /// an ASCII letter, digit, underscore, backslash, plus, minus, space, dot, slash, percent,
        /// parenthesis or comma. Example: "A" and "7" pass, while a tab or "#" does not. Given a
        /// longer string, it returns true if any single character matches. A new Regex is built on
        /// every call.
        /// </summary>
        public static bool JeZnakKodu(string szRetezec)
        {
            System.Text.RegularExpressions.Regex rX;

            //test na znaky pro 13-cislo EAN, 39- kod 39
            rX = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");

            return rX.IsMatch(szRetezec);
        }

        /// <summary>
        /// This returns true when the text holds a usable expiry date or is empty. On any format
        /// problem it shows a message and returns false. Callers must keep focus on txtSarze when
        /// it returns false, because the message has already been shown. A date part that is not
        /// a number is read as 0, which the month check or the DateTime rejects.
        /// </summary>
        private bool backExpirace(string szText)
        {
            string szVstup;
            string rok;
            int iRok;
            string mesic;
            string den;
            int iMesic;
            int iDen;
            System.DateTime datTime;

            if (szText == null)
                return true;
            if (szText.Length == 0)
                return true;
            // Texts longer than eight characters must start with "15" or "02" and are refused
            // otherwise. Texts of eight characters or fewer must be a bare six-character YYMMDD
            // date.
            if (szText != null && szText.Length > 8)
            {
                if (szText.Substring(0, 2) == "15" || szText.Substring(0, 2) == "02")
                {
                    if (szText.Substring(0, 2) == "15")
                    {
                        // With prefix "15", the date is the six characters after it. Example:
                        // "15250131XYZ" gives "250131": year "20" + "25" = 2025, month 1, day 31,
                        // which is accepted.
                        szVstup = szText.Substring(2, 6);
                        if (szVstup.Length != 6)
                        {                            
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            return false;
                        }
                        rok = szVstup.Substring(0, 2);
                        rok = "20" + rok;
                        int.TryParse(rok, out iRok);
                        mesic = szVstup.Substring(2, 2);
                        den = szVstup.Substring(4, 2);
                        int.TryParse(mesic, out iMesic);
                        int.TryParse(den, out iDen);
                        // The month must be 1 to 12. The day is left to the DateTime constructor,
                        // which throws for impossible dates such as day 0 or 31 April.
                        if (iMesic > 0 && iMesic < 13)
                        {
                            try
                            {
                                datTime = new System.DateTime(iRok, iMesic, iDen);
                            }
                            catch
                            {
                                MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                return false;
                            }
                        }
                        else
                        {                            
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            return false;
                        }
                    }
                    else if (szText.Substring(0, 2) == "02")
                    {
                        // A text that starts with "02" must have at least 24 characters. The date
                        // is the six characters from index 18 onward, in YYMMDD form. It is then
                        // checked exactly as in the "15" branch; a shorter text gives "".
                        szVstup = szText.Length >= 24 ? szText.Substring(18, 6) : "";
                        if (szVstup.Length != 6)
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            return false;
                        }
                        // Example: a 24-character text made of "02", 16 more characters and
                        // "261231" yields year 2026, month 12, day 31, which is accepted.
                        rok = szVstup.Substring(0, 2);
                        rok = "20" + rok;
                        int.TryParse(rok, out iRok);
                        mesic = szVstup.Substring(2, 2);
                        den = szVstup.Substring(4, 2);
                        int.TryParse(mesic, out iMesic);
                        int.TryParse(den, out iDen);
                        if (iMesic > 0 && iMesic < 13)
                        {
                            try
                            {
                                datTime = new System.DateTime(iRok, iMesic, iDen);
                            }
                            catch
                            {
                                MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            return false;
                        }
                    }
                }
                else
                {                    
                    // Any other prefix on a long text, for example one starting with "AB", is
                    // refused.
                    MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    return false;
                }
            }
            else
            {
                // Example: "260229" is refused because 2026 is not a leap year, while "240229"
                // passes. A seven-character text such as "2402291" fails this length test.
                if (szText.Length != 6)
                {                    
                    MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    return false;
                }
                // Two-digit years always land in 2000 to 2099.
                rok = szText.Substring(0, 2);
                rok = "20" + rok;
                int.TryParse(rok, out iRok);
                mesic = szText.Substring(2, 2);
                den = szText.Substring(4, 2);
                int.TryParse(mesic, out iMesic);
                int.TryParse(den, out iDen);
                if (iMesic > 0 && iMesic < 13)
                {
                    try
                    {
                        datTime = new System.DateTime(iRok, iMesic, iDen);
                    }
                    catch
                    {
                        MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                        return false;
                    }
                }
                else
                {                    
                    MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    return false;
                }                
            }
            return true;            
        }

        private void FrmInventuraBox_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Accepts only characters that char.IsNumber reports as numeric, plus the dot, so "12.5"
        /// passes while "-1" and "1,5" fail. An empty string also returns true, as do repeated dots
        /// and non-ASCII numerals. Callers rely on Double.Parse afterwards to reject those.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            char[] cNumber = numberString.ToCharArray();
            for (int i = 0; i < cNumber.Length; i++)
            {
                if (char.IsNumber(cNumber[i]) == false && cNumber[i] != '.')
                    return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Filters typing in the count box: any key other than Enter that is not a digit or a dot
        /// is swallowed, so letters, minus signs and commas never appear. Enter moves focus to
        /// txtSarze, whose own Enter handling in but_KeyPress then validates the batch and saves.
        /// So for an expected item, typing "5", Enter, Enter saves a count of 5 while txtSarze can
        /// take focus and the damage list is disabled.
        /// </summary>
        private void txtPocet_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)Keys.Enter)
            {
                if (!(Char.IsDigit(e.KeyChar) || e.KeyChar == '.'))
                {
                    e.Handled = true;
                }
            }
            else
            {
                if (e.KeyChar == (char)Keys.Enter)
                {
                    txtSarze.Focus();
                }
            }
        }

        /// <summary>
        /// Switches the bar off when IsOpenBar reports it on, then detaches the scan handler. After
        /// closing, scans no longer reach this form and the shared scanner is left off for the
        /// caller.
        /// </summary>
        private void FrmInventuraBox_Big_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

    }
}
