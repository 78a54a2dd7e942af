/*
 * Dialog that looks up a scanned or typed code through the terminal web service, laid out with
 * larger fonts and no control box, with its context taken from a FrmInventura_Big owner.
 * Construction subscribes to the scanner's Done event, and Load goes full screen and enables the
 * bar. Both a scan and the OK button strip the code to the characters JeZnakKodu accepts, call
 * BHTInventuraBox_V2, and on success fill the result properties before closing with
 * DialogResult.OK. Closing turns the bar off only if it is open, then detaches the handler.
 * frmInventura must be assigned before a lookup can succeed.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using NERO.WindowsCE.Interop;
using System.Windows.Forms;

namespace CyteNor
{
    public partial class FormKod_Big : Form
    {
        #region Deklarace proměnných a komponentů formuláře
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.TextBox txtKod;
        /// <summary>
        /// Source of the ids, position, box and error-text table for each service call. A null
        /// value throws inside the try blocks.
        /// </summary>
        private FrmInventura_Big m_frmInventura;
        /// <summary>
        /// Filled only by a successful lookup. The caller reads these after an OK result.
        /// </summary>
        private string m_szCislo;
        private string m_szNazev;
        private bool m_bSarze;
        private int m_TypSberu;
        ///// <summary>
        ///// Služba pro získání dat
        ///// </summary>
        private TerminalWebService wsTerminal;
        /// <summary>
        /// Scanner shared with other forms. This dialog attaches to its Done event and toggles its
        /// bar.
        /// </summary>
        private IScanner _scanner;
        #endregion

        /// <summary>
        /// The Done handler is attached before the controls exist and is detached only in
        /// FormKod_Big_Closed. Each instance must therefore be closed so it stops receiving scans
        /// from the shared scanner.
        /// </summary>
        public FormKod_Big(IScanner scanner, TerminalWebService wsTerminalService)
        {
            _scanner = scanner;
            RegisterEventScanner();
            wsTerminal = wsTerminalService;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Detaching with a new delegate instance works, because removal compares target and
            // method.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Scan handler. The bar is switched off first and switched back on in finally, on success,
        /// service error and exception alike.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            int nErrNum = 0;
            String sStav = null;
            String sIDWaveHead = null;
            String sWaveHead = null;
            String sCisloZbozi = null;
            String sIDZbozi = null;
            String sKod = null;
            String sNazevZbozi = null;
            int nIDSklad = 0;
            String sKodLogi = null;
            int nTypKodu = 0;
            int nKontrSpotr = 0;
            int nKontrMinTrv = 0;
            int nMnozMereni_Des = 0;     // Desetinná část množství
            double nMnozMereni = 0;      // Množství převedené na přesné číslo
            int dcMnozstvi = 0;
            int dcKontrSpotr = 0;
            int dcKontrMinTrv = 0;
            int dcMnozMereni = 0;

            _scanner.DisableBar();
            try
            {
                String sKod1 = "";
                String sKod2 = e.ScannerCode;

                // Only characters that JeZnakKodu accepts are kept. For example, "AB-12#3" is sent as
                // "AB-123". An empty scan is still sent as an empty code. A null ScannerCode
                // throws and ends in the catch.
                for (int i = 0; i < sKod2.Length; i++)
                {
                    if (JeZnakKodu(sKod2.Substring(i, 1)))
                        sKod1 += sKod2.Substring(i, 1);
                }

                // Passes 12 as the fourth argument, with the filtered scan in the later code slot.
                // butOK_Click uses 6 and the earlier slot instead.
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser, frmInventura.nIDBht,
                                                                frmInventura.nIDTask, 12, 1, frmInventura.m_nIDInventura,
                                                                frmInventura.szPozice, frmInventura.szBox, "", 0,
                                                                "", "", "", sKod1, 0, 0,
                                                                0, 0, 0, 0,
                                                                ref sStav, ref sIDWaveHead, ref sWaveHead, ref sCisloZbozi, ref sIDZbozi,
                                                                ref sKod, ref sNazevZbozi, ref nIDSklad, ref sKodLogi, ref nTypKodu,
                                                                ref nKontrSpotr, ref nKontrMinTrv, ref nMnozMereni_Des, ref nMnozMereni, ref dcMnozstvi,
                                                                ref dcKontrSpotr, ref dcKontrMinTrv, ref dcMnozMereni, ref nErrNum);

                // On a service error the dialog stays open and focus goes back to the text box.
                if (nErrNum != 0)
                {
                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErrNum));
                    
                    this.txtKod.Focus();
                }
                else
                {
                    szCislo = sCisloZbozi;
                    szNazev = sNazevZbozi;
                    // Replaces the text box contents with the code the service returned.
                    this.szKod = sKod;
                    TypSberu = nTypKodu;
                    // Only 0, 1 and 2 change bSarze: 1 or 2 gives true and 0 gives false. Other
                    // codes keep its previous value.
                    if (nTypKodu == 1)
                        bSarze = true;
                    else if (nTypKodu == 2)
                        bSarze = true;
                    else if (nTypKodu == 0)
                        bSarze = false;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception exc)
            {
                // Exceptions produce an error beep, the exception text and a fixed connection
                // warning. A failure while showing that warning is ignored.
                _scanner.ErrorBeep();
                MessageBox.Show(exc.Message);

                try
                {
                    MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!",
                                                             "CHYBA SPOJENÍ",
                                                             MessageBoxButtons.OK,
                                                             MessageBoxIcon.Exclamation,
                                                             MessageBoxDefaultButton.Button2);
                }
                catch { }
            }
            finally
            {
                _scanner.EnableBar(); // pokud neprovedu => na některých zařízeních se nebude možnost už scannovat
            }

        }

        #region --- Vlastnosti formuláře ---

        public FrmInventura_Big frmInventura
        {
            get { return this.m_frmInventura; }
            set { this.m_frmInventura = value; }
        }
        /// <summary>
        /// Backed by txtKod.Text rather than a field, so it reflects the box's current contents.
        /// </summary>
        internal string szKod
        {
            get { return this.txtKod.Text; }
            set { this.txtKod.Text = value; }
        }
        internal string szCislo
        {
            get { return this.m_szCislo; }
            set { this.m_szCislo = value; }
        }
        internal string szNazev
        {
            get { return this.m_szNazev; }
            set { this.m_szNazev = value; }
        }
        internal bool bSarze
        {
            get { return this.m_bSarze; }
            set { this.m_bSarze = value; }
        }
        internal int TypSberu
        {
            get { return this.m_TypSberu; }
            set { this.m_TypSberu = value; }
        }
        #endregion
        #region --- Formulář ---
        /// <summary>
        /// The bar is enabled only after sizing and focusing the box.
        /// </summary>
        private void FormKod_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            txtKod.Focus();

            _scanner.EnableBar();
        }
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            // Takes 20 pixels off the full-screen height, so 320 becomes 300.
            Size sizeForm = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = sizeForm;
        }
        private void butStorno_Click(object sender, System.EventArgs e)
        {
            // Cancels without any service call, leaving the result properties as they were.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Typed path: filters txtKod.Text like a scan, then passes 6 and the code in the earlier
        /// slot. It does not disable the bar, and on a service error it only shows the message.
        /// </summary>
        private void butOK_Click(object sender, System.EventArgs e)
        {
            int nErrNum = 0;
            String sStav = null;
            String sIDWaveHead = null;
            String sWaveHead = null;
            String sCisloZbozi = null;
            String sIDZbozi = null;
            String sKod = null;
            String sNazevZbozi = null;
            int nIDSklad = 0;
            String sKodLogi = null;
            int nTypKodu = 0;
            int nKontrSpotr = 0;
            int nKontrMinTrv = 0;
            int nMnozMereni_Des = 0;     // Desetinná část množství
            double nMnozMereni = 0;      // Množství převedené na přesné číslo
            int dcMnozstvi = 0;
            int dcKontrSpotr = 0;
            int dcKontrMinTrv = 0;
            int dcMnozMereni = 0;
            var sKodTemp = "";
            var sKodKontrola = this.txtKod.Text;
            // Rejected characters are dropped, so text made only of them is sent as an empty code.
            for (var i = 0; i < sKodKontrola.Length; i++)
            {
                if (JeZnakKodu(sKodKontrola.Substring(i, 1)))
                    sKodTemp += sKodKontrola.Substring(i, 1);
            }

            try
            {
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser, frmInventura.nIDBht,
                                                                    frmInventura.nIDTask, 6, 1, frmInventura.m_nIDInventura,
                                                                    frmInventura.szPozice, frmInventura.szBox, "", 0,
                                                                    "", "", sKodTemp, "", 0, 0,
                                                                    0, 0, 0, 0,
                                                                    ref sStav, ref sIDWaveHead, ref sWaveHead, ref sCisloZbozi, ref sIDZbozi,
                                                                    ref sKod, ref sNazevZbozi, ref nIDSklad, ref sKodLogi, ref nTypKodu,
                                                                    ref nKontrSpotr, ref nKontrMinTrv, ref nMnozMereni_Des, ref nMnozMereni, ref dcMnozstvi,
                                                                    ref dcKontrSpotr, ref dcKontrMinTrv, ref dcMnozMereni, ref nErrNum);

                if (nErrNum != 0)
                {
                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErrNum));
                }
                else
                {
                    this.szCislo = sCisloZbozi;
                    this.szNazev = sNazevZbozi;
                    this.szKod = sKod;
                    TypSberu = nTypKodu;
                    if (nTypKodu == 1)
                        bSarze = true;
                    else if (nTypKodu == 2)
                        bSarze = true;
                    else if (nTypKodu == 0)
                        bSarze = false;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception exc)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(exc.Message);

                try
                {
                    MessageBox.Show("Nelze otevřít dialog složení zásilky, protože není signál!!",
                                                             "CHYBA SPOJENÍ",
                                                             MessageBoxButtons.OK,
                                                             MessageBoxIcon.Exclamation,
                                                             MessageBoxDefaultButton.Button2);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// True when the argument contains any ASCII letter or digit, or any of _ \ + - space . / %
        /// ( ) and comma. Because callers pass one character at a time, this acts as a
        /// per-character filter. A new Regex is created on each call.
        /// </summary>
        public static bool JeZnakKodu(String szRetezec)
        {
            Regex oRegex = new Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return oRegex.IsMatch(szRetezec);
        }
        #endregion
        /// <summary>
        /// Runs on every close. The bar is disabled only if IsOpenBar reports it open, and the Done
        /// handler is then detached.
        /// </summary>
        private void FormKod_Big_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar())
                _scanner.DisableBar(); //v tomhle modulu musi byt pokud nezhasne displej
            this.UnRegisterEventScanner();
        }
    }
}
