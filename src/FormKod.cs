/*
 * Dialog that resolves a code, either scanned or typed, through the terminal web service and hands
 * the result back to its caller through properties. The constructor subscribes to the scanner's
 * Done event. Load makes the form full screen and turns the scanner bar on. A scan or an OK click
 * filters the code with JeZnakKodu and calls BHTInventuraBox_V2 with context taken from
 * frmInventura. On success it stores the returned item number, name, code and type, sets
 * DialogResult.OK and closes. Closing turns the bar off and detaches the handler. The caller must
 * set frmInventura before any lookup can succeed.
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
    public partial class FormKod : Form
    {
        #region Deklarace proměnných a komponentů formuláře
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.TextBox txtKod;
        /// <summary>
        /// Owning form that supplies the user, terminal, task, inventory id, position, box and
        /// error-text table for every service call. If it is null, the call throws inside the try
        /// blocks and ends in the error messages.
        /// </summary>
        private FrmInventura m_frmInventura;
        /// <summary>
        /// Results of the last successful lookup, which the caller reads after DialogResult.OK. On
        /// cancel or error they keep their previous values, which are the type defaults on a fresh
        /// form.
        /// </summary>
        private string m_szCislo;
        private string m_szNazev;
        private bool m_bSarze;
        /// <summary>
        /// Holds the raw type code returned by the service. bSarze is derived from the same value.
        /// </summary>
        private int m_TypSberu;
        ///// <summary>
        ///// Služba pro získání dat
        ///// </summary>
        private TerminalWebService wsTerminal;
        /// <summary>
        /// Shared scanner device. This form subscribes to its Done event and switches its bar on
        /// and off.
        /// </summary>
        private IScanner _scanner;
        #endregion

        /// <summary>
        /// The scanner handler is attached before InitializeComponent and removed only in
        /// FormKod_Closed. Every instance therefore has to be closed to detach from the shared
        /// scanner.
        /// </summary>
        public FormKod(IScanner scanner, TerminalWebService wsTerminalService)
        {
            // _scanner must be assigned first, because RegisterEventScanner dereferences it.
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
            // Removing a freshly created delegate still detaches the handler, because delegate
            // removal matches by target and method rather than by instance.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Scan handler. The bar stays off while the lookup and its message boxes run, and the
        /// finally block turns it back on whatever the outcome.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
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
            int nErrNum = 0;

            _scanner.DisableBar();
            try
            {
                String sKod1 = "";
                String sKod2 = e.ScannerCode;

                // Only characters that JeZnakKodu accepts are kept. For example, "AB-12#3" becomes
                // "AB-123". An empty scan is still sent as an empty code. A null ScannerCode
                // throws and lands in the catch.
                for (int i = 0; i < sKod2.Length; i++)
                {
                    if (JeZnakKodu(sKod2.Substring(i, 1)))
                        sKod1 += sKod2.Substring(i, 1);
                }

                // Scanner path: passes 12 as the fourth argument and puts the filtered code in the
                // slot after the one butOK_Click fills. All results come back through the ref
                // locals above.
                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser, frmInventura.nIDBht,
                                                                frmInventura.nIDTask, 12, 1, frmInventura.m_nIDInventura,
                                                                frmInventura.szPozice, frmInventura.szBox, "", 0,
                                                                "", "", "", sKod1, 0, 0,
                                                                0, 0, 0, 0,
                                                                ref sStav, ref sIDWaveHead, ref sWaveHead, ref sCisloZbozi, ref sIDZbozi,
                                                                ref sKod, ref sNazevZbozi, ref nIDSklad, ref sKodLogi, ref nTypKodu,
                                                                ref nKontrSpotr, ref nKontrMinTrv, ref nMnozMereni_Des, ref nMnozMereni, ref dcMnozstvi,
                                                                ref dcKontrSpotr, ref dcKontrMinTrv, ref dcMnozMereni, ref nErrNum);

                // A nonzero nErrNum shows the service's error text and keeps the form open, with
                // focus returned to the text box so the user can rescan or type.
                if (nErrNum != 0)
                {
                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErrNum));
                    
                    this.txtKod.Focus();
                }
                else
                {
                    szCislo = sCisloZbozi;
                    szNazev = sNazevZbozi;
                    // szKod writes into txtKod, so the box now shows the code the service returned
                    // instead of the scanned text.
                    this.szKod = sKod;
                    TypSberu = nTypKodu;
                    // Types 1 and 2 set bSarze and type 0 clears it. Any other value leaves bSarze
                    // unchanged, for example still false on a fresh form.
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
                // Any exception, including a failed service call, beeps and shows its message,
                // followed by a fixed connection warning. The inner empty catch swallows a failure
                // of that second box.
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

        public FrmInventura frmInventura
        {
            get { return this.m_frmInventura; }
            set { this.m_frmInventura = value; }
        }
        /// <summary>
        /// Has no backing field; it reads and writes txtKod.Text directly, so a caller always sees
        /// what the box currently holds.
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
        private void FormKod_Load(object sender, System.EventArgs e)
        {
            // Sizing runs before focusing, and the bar is enabled last so scans only start once
            // the form is laid out.
            NastavVelikostFormulare();
            txtKod.Focus();

            _scanner.EnableBar();
        }
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            // Shrinks the full-screen height by 20 pixels. For example, 240 by 320 becomes 240 by
            // 300.
            Size sizeForm = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = sizeForm;
        }
        private void butStorno_Click(object sender, System.EventArgs e)
        {
            // Closes without calling the service, so the result properties keep whatever they
            // held.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Manual path: applies the same character filter as the scan handler, but passes 6 as the
        /// fourth argument and puts the code one slot earlier. It leaves the scanner bar alone, and
        /// on a service error it does not refocus the box.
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
            // Filtering runs outside the try. Text whose characters are all rejected, such as
            // "##", is sent as an empty code.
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
        /// This returns true for any string containing at least one ASCII letter,
        /// digit, or one of _ \ + - space . / % ( ) ,. Callers pass single characters, so anything
        /// outside the set, including accented letters, is dropped.
        /// </summary>
        public static bool JeZnakKodu(String szRetezec)
        {
            // A new Regex is built on every call, which means once per character of the code being
            // filtered.
            Regex oRegex = new Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return oRegex.IsMatch(szRetezec);
        }
        #endregion
        /// <summary>
        /// Runs on every close, including the OK path triggered by a scan. It turns the bar off and
        /// detaches Done, so later scans no longer reach this form.
        /// </summary>
        private void FormKod_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar(); //v tomhle modulu musi byt pokud nezhasne displej
            this.UnRegisterEventScanner();
        }
    }
}
