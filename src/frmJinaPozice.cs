/*
 * Dialog for recording a pallet found on another position. The user types or scans the position,
 * pallet, count and batch, and picks the goods through FormKod. Scans arrive through the shared
 * scanner's Done event and go to whichever of the four input fields has focus. While FormKod is
 * open, this form drops its handler so that only the other dialog gets scans. OK closes the dialog
 * only with a count that parses, and the caller then reads the results from the properties.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using NERO.WindowsCE.Interop;

namespace CyteNor
{
    /// <summary>
    /// Nález palety na jiné pozici: pozice, paleta, počet a šarže se zadají nebo načtou skenerem do
    /// pole s fokusem, zboží se vybere přes FormKod.
    /// </summary>
    public partial class frmJinaPozice : Form
    {
        private FrmInventura m_frmInventura;
        private string m_szCisloZb = "";
        private string m_szNazevZb = "";
        private string m_szKodZb = "";
        private double m_fPocetZb;
        private TerminalWebService wsTerminal;
        /// <summary>
        /// The caller supplies this scanner and other screens share it, so this form only adds and
        /// removes its handler and does not dispose the scanner.
        /// </summary>
        private IScanner _scanner;

        public frmJinaPozice(IScanner scanner, TerminalWebService wsTerminalService)
        {
            _scanner = scanner;
            RegisterEventScanner();
            wsTerminal = wsTerminalService;
            InitializeComponent();
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removing a new delegate instance works because delegates to the same method on the
            // same object compare equal.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        #region --- Vlastnosti formuláře ---
        /// <summary>
        /// This value is passed to FormKod as its frmInventura before that dialog is shown; this
        /// form uses it for nothing else.
        /// </summary>
        public FrmInventura frmInventura
        {
            get { return m_frmInventura; }
            set { m_frmInventura = value; }
        }
        public string szPozice
        {
            get { return txtPozice.Text; }
        }
        public string szBox
        {
            get { return txtBox.Text; }
        }
        public string szCisloZb
        {
            get { return m_szCisloZb; }
        }
        public string szNazevZb
        {
            get { return m_szNazevZb; }
        }
        public string szKodZb
        {
            get { return m_szKodZb; }
        }
        public string szSarzeZb
        {
            get { return txtSarze.Text; }
        }
        public double fPocetZb
        {
            get { return m_fPocetZb; }
        }
        #endregion

        private void frmJinaPozice_Load(object sender, EventArgs e)
        {
            FullScreen.StartFullScreen(this);
            // After StartFullScreen has sized the form, this line shortens it by 20 pixels.
            this.Size = new Size(this.Size.Width, this.Size.Height - 20);
            txtPozice.Focus();
            _scanner.EnableBar();
        }

        /// <summary>
        /// Načtený kód se zapíše do pole s fokusem a fokus přejde na další pole.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            // txtZbozi is left out because it is read-only and filled only from FormKod. If none
            // of these fields has focus, for example when a button does, the scan is ignored.
            foreach (TextBox txt in new TextBox[] { txtPozice, txtBox, txtPocet, txtSarze })
            {
                if (txt.Focused)
                {
                    txt.Text = e.ScannerCode;
                    // Focus moves forward in tab order and wraps around. For example, a scan into
                    // Pozice (0) moves focus to Paleta (1), a scan into Paleta moves it to the
                    // Zboží button (2), and a scan into Šarže (5) moves it to OK (6).
                    this.SelectNextControl(txt, true, true, false, true);
                    break;
                }
            }
        }

        /// <summary>
        /// Výběr zboží přes FormKod; po dobu dialogu skenuje jen on.
        /// </summary>
        private void butZbozi_Click(object sender, EventArgs e)
        {
            // Unsubscribing first keeps a scan made during the goods dialog from also landing in
            // this form's focused field.
            UnRegisterEventScanner();
            try
            {
                FormKod frmKod = new FormKod(_scanner, wsTerminal);
                frmKod.frmInventura = frmInventura;
                if (frmKod.ShowDialog() == DialogResult.OK)
                {
                    m_szCisloZb = frmKod.szCislo;
                    m_szNazevZb = frmKod.szNazev;
                    m_szKodZb = frmKod.szKod;
                    txtZbozi.Text = frmKod.szNazev;
                }
                frmKod.Dispose();
            }
            finally
            {
                // This block runs even if the dialog throws, so the form always gets scans back,
                // the bar is enabled, and focus is on Počet, the field after the goods.
                RegisterEventScanner();
                _scanner.EnableBar();
                txtPocet.Focus();
            }
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // The count is parsed in the current culture with NumberStyles.Any, so with a comma
            // decimal separator "2,5" gives 2.5. On failure the dialog stays open.
            if (!Double.TryParse(txtPocet.Text, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat, out m_fPocetZb))
            {
                MessageBox.Show("Musíte zadat správně počet.");
                txtPocet.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void butStorno_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void frmJinaPozice_Closed(object sender, EventArgs e)
        {
            // Dropping the handler on close stops the shared scanner from calling into a closed
            // form.
            UnRegisterEventScanner();
        }
    }
}
