/*
 * Runs a piece-count inventory on a handheld terminal. The user confirms a position, scans a
 * pallet, then scans or types goods numbers, and every step goes to the single web-service method
 * BHTInventuraBoxKs with a different number in its fourth argument. Calls share state:
 * m_nIDInventura, taken from nIDBox; m_nIDTask; and the texts in tbxPozice and tbxPaleta, which
 * later steps send back. Scanner reads are routed by whichever input box has focus, and
 * _whereLastFocus lets SetLastFocus return there after a cancelled prompt. The caller must set the
 * connection and user properties before Load, which configures the service, checks the version and
 * fetches the first position.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using DevTerminal.Library;
using System.Reflection;
using Scanner.InterfaceDevice;
using CallWebServicesProject;
using NERO.WindowsCE.Interop;

namespace CyteNor
{
  public partial class FrmInventuraKs : Form
  {
    /// <summary>
    /// One service proxy for the whole form. Load sets its address and service name and calls
    /// InitializeWebService, and every handler calls through it afterwards.
    /// </summary>
    private TerminalWebService wsTerminal = new TerminalWebService();
    /// <summary>
    /// Set by the caller through the public properties below. Load reads m_szIPAdresa and
    /// m_szSluzba, and every service call sends m_nIDUser and m_nIDBht as its first two arguments.
    /// </summary>
    private string m_szHeslo;
    private string m_szUser;
    private int m_nIDUser;
    private int m_nIDBht;
    /// <summary>
    /// Starts at 0 in the constructor. It is replaced by nIDBox after each successful position
    /// fetch and sent as the sixth argument of the later calls.
    /// </summary>
    public int m_nIDInventura;
    /// <summary>
    /// Overwritten from the service's output in Load and after a position is chosen in
    /// btnJinaPozice_Click. Other calls send it but put their own task output into a local, so they
    /// leave it unchanged.
    /// </summary>
    private int m_nIDTask;
    private int m_nTyp;
    private string m_szSluzba;
    private string m_szIPAdresa;

    /// <summary>
    /// Turns a nonzero nExec code from the service into the message text shown to the user.
    /// </summary>
    private CisChyba m_cisChyba;
    private ValidVersion m_ValidVersion;

    IScanner _scanner;
    /// <summary>
    /// 0 means no input box has had focus yet, so SetLastFocus then does nothing. 1, 2 and 3 are
    /// set by the focus handlers in Load for position, pallet and goods number.
    /// </summary>
    int _whereLastFocus;

    private CultureInfo m_cultureInfo;

    public string szSluzba
    {
      get { return m_szSluzba; }
      set { m_szSluzba = value; }
    }	
    public string szUser
    {
      get { return m_szUser; }
      set { m_szUser = value; }
    }
    public int nIDUser
    {
      get { return m_nIDUser; }
      set { m_nIDUser = value; }
    }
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
    public string szIPAdresa
    {
      get { return m_szIPAdresa; }
      set { m_szIPAdresa = value; }
    }
    public string szHeslo
    {
      get { return m_szHeslo; }
      set { m_szHeslo = value; }
    }

    /// <summary>
    /// Load and btnJinaPozice_Click overwrite m_nIDTask through an out argument, so a value set
    /// here holds only until the first of those calls returns.
    /// </summary>
    public int nIDTask
    {
      get { return m_nIDTask; }
      set { m_nIDTask = value; }
    }

    public CultureInfo CultureInfo
    {
      get { return m_cultureInfo; }
      set { m_cultureInfo = value; }
    }

    /// <summary>
    /// The scanner is created and its read event hooked before the controls exist, but the bar is
    /// first enabled at the end of Load. FrmInventuraKs_Closed undoes both registrations made here.
    /// </summary>
    public FrmInventuraKs()
    {
      m_cisChyba = new CisChyba();
      m_nIDInventura = 0;

      _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
      _scanner.RegisteredEventScanner();
      RegisterEventScanner();

      _whereLastFocus = 0;

      InitializeComponent();

    }

    /// <summary>
    /// Setup runs in a fixed order: size, service endpoint, version check, focus wiring, first
    /// position fetch, and only then the scanner bar. An exception at any step skips EnableBar and
    /// closes the form.
    /// </summary>
    private void FrmInventuraKs_Load(object sender, EventArgs e)
    {
      Assembly progAss;
      int ret;
      int nExec;
      int nTask;

      string szInfo1;
      string szInfo2;
      string szInfo3;
      string szInfo4;
      string szInfo5;
      string szInfo6;
      string szInfo7;
      int nIDBox;
      string szCislo;
      int nIDPozice;
      int nIDZbozi;
      int nIDInvLine;
      double ndMnozMj;
      int nIDMj;
      int nSarze;
      int nMJ;
      int nNahrada;

      try
      {
        this.NastavVelikostFormulare();

        // Address and service name must be in place before InitializeWebService, because the proxy
        // is built from them.
        wsTerminal.IPAdress = m_szIPAdresa;
        wsTerminal.ServiceName = m_szSluzba;
        wsTerminal.InitializeWebService();

        m_ValidVersion = new ValidVersion(wsTerminal);
        progAss = Assembly.GetExecutingAssembly();
        // Only the results 0 and 3 let the form continue. Any other value sets Cancel and closes
        // the form before any service data is requested.
        ret = m_ValidVersion.CheckVersion(progAss);
        if (ret != 0 && ret != 3)
        {
          this.DialogResult = DialogResult.Cancel;
          Close();
          return;
        }

        // Neither box is typed into. The position text comes from the service, and the pallet text
        // is written only after the service accepts a scanned pallet.
        tbxPozice.ReadOnly = true;
        tbxPaleta.ReadOnly = true;
        btnJinaPozice.Enabled = false;
        // The position and pallet buttons are enabled only around focus on the position box. The
        // LostFocus check stops the "other position" button from disabling itself while it is the
        // control being clicked (the form's active control before the button reports focus).
        tbxPozice.GotFocus += (s, ev) =>
        {
          btnJinaPozice.Enabled = true;
          btnDalsiPaleta.Enabled = false;
          btnOdstranPal.Enabled = false;
          _whereLastFocus = 1; // Pozice
        };
        tbxPozice.LostFocus += (s, ev) =>
        {
          if (!btnJinaPozice.Focused && ActiveControl != btnJinaPozice)
            btnJinaPozice.Enabled = false;
          btnDalsiPaleta.Enabled = true;
          btnOdstranPal.Enabled = true;
        };
        tbxPaleta.GotFocus += (s, ev) =>
        {
          _whereLastFocus = 2; // Paleta
        };
        tbxZboziCislo.GotFocus += (s, ev) =>
        {
          _whereLastFocus = 3; // Zboží číslo
        };

        // The first fetch sends task 0 and inventory 0, with 1 in the fourth argument. The
        // service's task id goes straight into m_nIDTask, so it is the only call that sets it
        // without a chosen position.
        nTask = 0;
        wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
          nIDBht,
          nTask,
          1,
          1,
          0,
          "",
          "",
          "",
          0,
          "",
          "",
          "",
          "",
          0,
          0,
          0,
          0,
          0,
          0,
          out szInfo1,
          out szInfo2,
          out szInfo3,
          out szInfo4,
          out szInfo5,
          out szInfo6,
          out szInfo7,
          out nIDBox,
          out szCislo,
          out nIDPozice,
          out m_nIDTask,
          out nIDZbozi,
          out nIDInvLine,
          out ndMnozMj,
          out nIDMj,
          out nSarze,
          out nMJ,
          out nNahrada,
          out nExec);

        // On an error the form stays open with focus on the position box, so the user can still
        // use the buttons.
        if (nExec != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(m_cisChyba.GetErrText(nExec));
          // 73 means everything is done. The form's result is then set to OK,
          // while other codes leave it unchanged.
          if (nExec == 73) // vše hotovo
          {
            this.DialogResult = DialogResult.OK;
          }
          tbxPozice.Focus();

        }
        else
        {
          // The service's nIDBox becomes the inventory id for all later calls. szInfo2 is the
          // position code that a scanned position must match exactly.
          m_nIDInventura = nIDBox;
          lblInfoInv.Text = szInfo1;
          tbxPozice.Text = szInfo2;
          tbxPozice.Focus();
          // The count box is read-only and always shows 1.
          tbxPocet.Text = "1";

         }

        // Scanning is enabled only after a fetch that did not throw, so no read can reach
        // _scanner_Done before the service is set up.
        _scanner.EnableBar();

      }
      catch (Exception ex)
      {
        // The raw exception text is shown first, then a fixed connection warning, and then the
        // form closes.
        MessageBox.Show(ex.Message);
        MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        Close();
      }
    }

    /// <summary>
    /// Goes full screen, then takes 20 pixels off the height. For example, a 240×320 full-screen
    /// form becomes 240×300.
    /// </summary>
    private void NastavVelikostFormulare()
    {
      FullScreen.StartFullScreen(this);
      Size size = new Size(this.Size.Width, this.Size.Height - 20);
      this.Size = size;
    }

    /// <summary>
    /// Hooks the form's handler to the scanner's read event. UnRegisterEventScanner removes an
    /// equal delegate, which detaches the same handler.
    /// </summary>
    private void RegisterEventScanner()
    {
      _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
    }

    private void UnRegisterEventScanner()
    {
      _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
    }

    /// <summary>
    /// The bar is disabled while a read is handled and re-enabled in the finally block. It comes
    /// back after a mismatch, a service error or a caught exception, and no second read arrives
    /// mid-call. A read while none of the three boxes has focus is dropped.
    /// </summary>
    private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
    {
      _scanner.DisableBar();
      try
      {
        int nExec;

        string szInfo1;
        string szInfo2;
        string szInfo3;
        string szInfo4;
        string szInfo5;
        string szInfo6;
        string szInfo7;
        int nIDBox;
        string szCislo;
        int nIDTask;
        int nIDPozice;
        int nIDZbozi;
        int nIDInvLine;
        double ndMnozMj;
        int nIDMj;
        int nSarze;
        int nMJ;
        int nNahrada;

        try
        {
          // A position scan makes no service call. It is only compared with the code the service
          // supplied, as an exact, case-sensitive string match.
          if (tbxPozice.Focused) // Kontrola scanu pozice
          {
            if (tbxPozice.Text != e.ScannerCode)
            {
              _scanner.ErrorBeep();
              MessageBox.Show("Nesprávně zadána pozice.");
              tbxPozice.Focus();
            }
            else
            {
              tbxPaleta.Focus();
            }

          }
          else if (tbxPaleta.Focused)
          {
            // This validates the pallet at the current position. Only a code the service accepts
            // is written into tbxPaleta, because later goods and removal calls send
            // tbxPaleta.Text.
            wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
              nIDBht,
              m_nIDTask,
              2,
              1,
              m_nIDInventura,
              tbxPozice.Text,
              e.ScannerCode,
              string.Empty,
              0,
              string.Empty,
              string.Empty,
              string.Empty,
              string.Empty,
              0,
              0,
              0,
              0,
              0,
              0,
              out szInfo1,
              out szInfo2,
              out szInfo3,
              out szInfo4,
              out szInfo5,
              out szInfo6,
              out szInfo7,
              out nIDBox,
              out szCislo,
              out nIDPozice,
              out nIDTask,
              out nIDZbozi,
              out nIDInvLine,
              out ndMnozMj,
              out nIDMj,
              out nSarze,
              out nMJ,
              out nNahrada,
              out nExec);

            if (nExec != 0)
            {
              _scanner.ErrorBeep();
              MessageBox.Show(m_cisChyba.GetErrText(nExec));
              // Clearing the rejected pallet keeps a stale code out of the goods and removal
              // calls, which send tbxPaleta.Text.
              tbxPaleta.Text = string.Empty;
              tbxPaleta.Focus();
            }
            else
            {
              tbxPaleta.Text = e.ScannerCode;
              lblInfoInv.Text = szInfo1;
              tbxZboziCislo.Focus();
            }
          }
          else if (tbxZboziCislo.Focused)
          {
            // The scanned code is written before the call, so after a service error the box still
            // shows the rejected code.
            tbxZboziCislo.Text = e.ScannerCode;

            // Sends 3 with the current position, the accepted pallet and the scanned goods number.
            // tbxZboziCislo_KeyPress sends the same request for a typed number.
            wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
              nIDBht,
              m_nIDTask,
              3,
              1,
              m_nIDInventura,
              tbxPozice.Text,
              tbxPaleta.Text,
              e.ScannerCode,
              0,
              string.Empty,
              string.Empty,
              string.Empty,
              string.Empty,
              0,
              0,
              0,
              0,
              0,
              0,
              out szInfo1,
              out szInfo2,
              out szInfo3,
              out szInfo4,
              out szInfo5,
              out szInfo6,
              out szInfo7,
              out nIDBox,
              out szCislo,
              out nIDPozice,
              out nIDTask,
              out nIDZbozi,
              out nIDInvLine,
              out ndMnozMj,
              out nIDMj,
              out nSarze,
              out nMJ,
              out nNahrada,
              out nExec);

            if (nExec != 0)
            {
              _scanner.ErrorBeep();
              MessageBox.Show(m_cisChyba.GetErrText(nExec));
              tbxZboziCislo.Focus();
            }
            else
            {
              // szInfo7 fills the goods name and szInfo6 the unit. SelectAll lets the next typed
              // number replace the current one.
              lblInfoInv.Text = szInfo1;
              tbxZboziCislo.Focus();
              tbxZboziCislo.SelectAll();
              tbxZboziNazev.Text = szInfo7;
              tbxMJ.Text = szInfo6;

            }


          }


        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
          MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        }
      }
      finally
      {
        _scanner.EnableBar();
      }


    }

    /// <summary>
    /// Asks first, with No as the default button. On Yes it makes two calls in a row: one with 4
    /// for the current position, then, only if that one succeeds, a fetch of the next position with
    /// 1.
    /// </summary>
    private void btnDalsiPozice_Click(object sender, EventArgs e)
    {
      DialogResult dr;
      try
      {
        dr = MessageBox.Show("Kontrola pozice ukončena. Další pozice?", "Inventura", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

        if (dr == DialogResult.Yes)
        {
          int nExec;

          string szInfo1;
          string szInfo2;
          string szInfo3;
          string szInfo4;
          string szInfo5;
          string szInfo6;
          string szInfo7;
          int nIDBox;
          string szCislo;
          int nIDTask;
          int nIDPozice;
          int nIDZbozi;
          int nIDInvLine;
          double ndMnozMj;
          int nIDMj;
          int nSarze;
          int nMJ;
          int nNahrada;

          // Sends the current position text together with the inventory and task ids. Any nonzero
          // result stops there, before the next position is requested.
          wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
            nIDBht,
            m_nIDTask,
            4,
            1,
            m_nIDInventura,
            tbxPozice.Text,
            string.Empty,
            string.Empty,
            0,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            0,
            0,
            0,
            0,
            0,
            0,
            out szInfo1,
            out szInfo2,
            out szInfo3,
            out szInfo4,
            out szInfo5,
            out szInfo6,
            out szInfo7,
            out nIDBox,
            out szCislo,
            out nIDPozice,
            out nIDTask,
            out nIDZbozi,
            out nIDInvLine,
            out ndMnozMj,
            out nIDMj,
            out nSarze,
            out nMJ,
            out nNahrada,
            out nExec);

          if (nExec != 0)
          {
            _scanner.ErrorBeep();
            MessageBox.Show(m_cisChyba.GetErrText(nExec));
          }
          else
          {

            // This fetch matches the one in Load but sends the current m_nIDInventura instead of
            // 0. It keeps m_nIDTask, because the task output goes into a local.
            wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
              nIDBht,
              m_nIDTask,
              1,
              1,
              m_nIDInventura,
              string.Empty,
              string.Empty,
              string.Empty,
              0,
              string.Empty,
              string.Empty,
              string.Empty,
              string.Empty,
              0,
              0,
              0,
              0,
              0,
              0,
              out szInfo1,
              out szInfo2,
              out szInfo3,
              out szInfo4,
              out szInfo5,
              out szInfo6,
              out szInfo7,
              out nIDBox,
              out szCislo,
              out nIDPozice,
              out nIDTask,
              out nIDZbozi,
              out nIDInvLine,
              out ndMnozMj,
              out nIDMj,
              out nSarze,
              out nMJ,
              out nNahrada,
              out nExec);
            if (nExec != 0)
            {
              _scanner.ErrorBeep();
              MessageBox.Show(m_cisChyba.GetErrText(nExec));
              if (nExec == 73) // vše hotovo
              {
                this.DialogResult = DialogResult.OK;
              }

            }
            else
            {
              // Resets the form for the new position. The pallet and goods boxes are cleared,
              // while the unit and count boxes keep their values.
              m_nIDInventura = nIDBox;
              lblInfoInv.Text = szInfo1;
              tbxPozice.Text = szInfo2;
              tbxPaleta.Text = string.Empty;
              tbxZboziCislo.Text = string.Empty;
              tbxZboziNazev.Text = string.Empty;

              tbxPozice.Focus();
            }
          }
        }
        else
        {
          // Answering No returns focus to the box that last had it, so scanning goes on where the
          // user left off.
          this.SetLastFocus();
        }

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// Runs locally with no service call. Clearing the pallet and moving focus there sends the next
    /// scan through the pallet branch of _scanner_Done.
    /// </summary>
    private void btnDalsiPaleta_Click(object sender, EventArgs e)
    {
      tbxPaleta.Text = string.Empty;
      tbxZboziCislo.Text = string.Empty;
      tbxZboziNazev.Text = string.Empty;
      tbxPaleta.Focus();
    }

    private void btnUlozit_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Sending 6 returns a DataSet of positions, which FrmSeznamPozic shows. If the user confirms,
    /// the chosen position id is sent as the seventeenth argument of a fetch with 1 and inventory
    /// 0, and that fetch refreshes m_nIDTask.
    /// </summary>
    private void btnJinaPozice_Click(object sender, EventArgs e)
    {
      
      int nExec;

      string szInfo1;
      string szInfo2;
      string szInfo3;
      string szInfo4;
      string szInfo5;
      string szInfo6;
      string szInfo7;
      int nIDBox;
      string szCislo;
      int nIDTask;
      int nIDPozice;
      int nIDZbozi;
      int nIDInvLine;
      double ndMnozMj;
      int nIDMj;
      int nSarze;
      int nMJ;
      int nNahrada;
      DataSet ds;
      FrmSeznamPozic sp;
      DialogResult dr;

      try
      {
        ds = wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
          nIDBht,
          m_nIDTask,
          6,
          1,
          m_nIDInventura,
          string.Empty,
          string.Empty,
          string.Empty,
          0,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          0,
          0,
          0,
          0,
          0,
          0,
          out szInfo1,
          out szInfo2,
          out szInfo3,
          out szInfo4,
          out szInfo5,
          out szInfo6,
          out szInfo7,
          out nIDBox,
          out szCislo,
          out nIDPozice,
          out nIDTask,
          out nIDZbozi,
          out nIDInvLine,
          out ndMnozMj,
          out nIDMj,
          out nSarze,
          out nMJ,
          out nNahrada,
          out nExec);

        if (nExec != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(m_cisChyba.GetErrText(nExec));
          // Returns before the list dialog is created, so nothing needs disposing on this path.
          return;
        }

        sp = new FrmSeznamPozic();
        sp.SeznamPozicDs = ds;
        dr = sp.ShowDialog();
        if(dr == DialogResult.OK)
        {
          wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
            nIDBht,
            m_nIDTask,
            1,
            1,
            0,
            string.Empty,
            string.Empty,
            string.Empty,
            0,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            0,
            0,
            sp.PoziceId,
            0,
            0,
            0,
            out szInfo1,
            out szInfo2,
            out szInfo3,
            out szInfo4,
            out szInfo5,
            out szInfo6,
            out szInfo7,
            out nIDBox,
            out szCislo,
            out nIDPozice,
            out m_nIDTask,
            out nIDZbozi,
            out nIDInvLine,
            out ndMnozMj,
            out nIDMj,
            out nSarze,
            out nMJ,
            out nNahrada,
            out nExec);

          if (nExec != 0)
          {
            _scanner.ErrorBeep();
            MessageBox.Show(m_cisChyba.GetErrText(nExec));
            tbxPozice.Focus();
          }
          else
          {
            // Same reset as after the next-position fetch. The chosen position's inventory id and
            // expected code replace the current ones.
            m_nIDInventura = nIDBox;
            lblInfoInv.Text = szInfo1;
            tbxPozice.Text = szInfo2;
            tbxPaleta.Text = string.Empty;
            tbxZboziCislo.Text = string.Empty;
            tbxZboziNazev.Text = string.Empty;

            tbxPozice.Focus();
          }
        }
        else
        {
          this.SetLastFocus();
        }
        // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
        // after its result and PoziceId have been read.
        sp.Dispose();

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
      }

    }

    /// <summary>
    /// After confirmation, sends 7 with the current position and pallet text. The default answer is
    /// No.
    /// </summary>
    private void btnOdstranPal_Click(object sender, EventArgs e)
    {
      DialogResult dr;

      try
      {
        dr = MessageBox.Show("Odstranit všechny záznamy k dané paletě?", "Inventura", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

        if (dr == DialogResult.Yes)
        {
          int nExec;

          string szInfo1;
          string szInfo2;
          string szInfo3;
          string szInfo4;
          string szInfo5;
          string szInfo6;
          string szInfo7;
          int nIDBox;
          string szCislo;
          int nIDTask;
          int nIDPozice;
          int nIDZbozi;
          int nIDInvLine;
          double ndMnozMj;
          int nIDMj;
          int nSarze;
          int nMJ;
          int nNahrada;

          wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
            nIDBht,
            m_nIDTask,
            7,
            1,
            m_nIDInventura,
            tbxPozice.Text,
            tbxPaleta.Text,
            string.Empty,
            0,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            0,
            0,
            0,
            0,
            0,
            0,
            out szInfo1,
            out szInfo2,
            out szInfo3,
            out szInfo4,
            out szInfo5,
            out szInfo6,
            out szInfo7,
            out nIDBox,
            out szCislo,
            out nIDPozice,
            out nIDTask,
            out nIDZbozi,
            out nIDInvLine,
            out ndMnozMj,
            out nIDMj,
            out nSarze,
            out nMJ,
            out nNahrada,
            out nExec);

          if (nExec != 0)
          {
            _scanner.ErrorBeep();
            MessageBox.Show(m_cisChyba.GetErrText(nExec));
            // After a failed removal the boxes keep their contents and focus returns to the last
            // input box.
            this.SetLastFocus();
          }
          else
          {
            // After a successful removal, focus goes to the pallet box so the same or another
            // pallet can be scanned again at this position.
            tbxPaleta.Text = string.Empty;
            tbxZboziCislo.Text = string.Empty;
            tbxZboziNazev.Text = string.Empty;
            tbxPaleta.Focus();
          }
        }
        else
        {
          this.SetLastFocus();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// Sends 8 with no confirmation prompt. Only a zero result sets Cancel and ends the form. On an
    /// error the form stays open.
    /// </summary>
    private void btnPrerusit_Click(object sender, EventArgs e)
    {
      try
      {
        int nExec;

        string szInfo1;
        string szInfo2;
        string szInfo3;
        string szInfo4;
        string szInfo5;
        string szInfo6;
        string szInfo7;
        int nIDBox;
        string szCislo;
        int nIDTask;
        int nIDPozice;
        int nIDZbozi;
        int nIDInvLine;
        double ndMnozMj;
        int nIDMj;
        int nSarze;
        int nMJ;
        int nNahrada;

        wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
          nIDBht,
          m_nIDTask,
          8,
          1,
          m_nIDInventura,
          string.Empty,
          string.Empty,
          string.Empty,
          0,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          0,
          0,
          0,
          0,
          0,
          0,
          out szInfo1,
          out szInfo2,
          out szInfo3,
          out szInfo4,
          out szInfo5,
          out szInfo6,
          out szInfo7,
          out nIDBox,
          out szCislo,
          out nIDPozice,
          out nIDTask,
          out nIDZbozi,
          out nIDInvLine,
          out ndMnozMj,
          out nIDMj,
          out nSarze,
          out nMJ,
          out nNahrada,
          out nExec);

        if (nExec != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(m_cisChyba.GetErrText(nExec));
        }
        else
        {
          this.DialogResult = DialogResult.Cancel;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

      }
    }

    /// <summary>
    /// Reverses the constructor's setup: it stops the bar, then removes the device-level and
    /// form-level read registrations.
    /// </summary>
    private void FrmInventuraKs_Closed(object sender, EventArgs e)
    {
      _scanner.DisableBar();
      _scanner.UnRegisteredEventScanner();
      UnRegisterEventScanner();
    }

    /// <summary>
    /// Returns focus to the input box recorded in _whereLastFocus. With 0, or any value other than
    /// 1 to 3, focus is left where it is.
    /// </summary>
    private void SetLastFocus()
    {
      switch (_whereLastFocus)
      {
        case 1: // Pozice
          {
            tbxPozice.Focus();
            break;
          }
        case 2: // Paleta
          {
            tbxPaleta.Focus();
            break;
          }
        case 3: // Zboží číslo
          {
            tbxZboziCislo.Focus();
            break;
          }

      }
    }

    /// <summary>
    /// Enter moves to the pallet box whenever the position box holds text. Unlike a scanned
    /// position, the text is not compared with anything here.
    /// </summary>
    private void tbxPozice_KeyPress(object sender, KeyPressEventArgs e)
    {
      if(e.KeyChar == (char)Keys.Enter && !string.IsNullOrEmpty(((TextBox)sender).Text))
      {
        tbxPaleta.Focus();
      }
    }

    private void tbxZboziCislo_KeyPress(object sender, KeyPressEventArgs e)
    {
        int nExec;

        string szInfo1;
        string szInfo2;
        string szInfo3;
        string szInfo4;
        string szInfo5;
        string szInfo6;
        string szInfo7;
        int nIDBox;
        string szCislo;
        int nIDTask;
        int nIDPozice;
        int nIDZbozi;
        int nIDInvLine;
        double ndMnozMj;
        int nIDMj;
        int nSarze;
        int nMJ;
        int nNahrada;

      // Only Enter on a non-empty box sends anything. Other keys just edit the text, and
      // exceptions are caught only inside this branch.
      if (e.KeyChar == (char)Keys.Enter && !string.IsNullOrEmpty(((TextBox)sender).Text))
      {
        try
        {
          // Sends the typed goods number the same way the scan branch sends a scanned one.
          wsTerminal.WebServiceTerminal.BHTInventuraBoxKs(nIDUser,
            nIDBht,
            m_nIDTask,
            3,
            1,
            m_nIDInventura,
            tbxPozice.Text,
            tbxPaleta.Text,
            ((TextBox)sender).Text,
            0,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            0,
            0,
            0,
            0,
            0,
            0,
            out szInfo1,
            out szInfo2,
            out szInfo3,
            out szInfo4,
            out szInfo5,
            out szInfo6,
            out szInfo7,
            out nIDBox,
            out szCislo,
            out nIDPozice,
            out nIDTask,
            out nIDZbozi,
            out nIDInvLine,
            out ndMnozMj,
            out nIDMj,
            out nSarze,
            out nMJ,
            out nNahrada,
            out nExec);

          if (nExec != 0)
          {
            _scanner.ErrorBeep();
            MessageBox.Show(m_cisChyba.GetErrText(nExec));
            tbxZboziCislo.Focus();
          }
          else
          {
            // Unlike the scan branch, this path leaves lblInfoInv unchanged. Only the name and
            // unit boxes are refreshed.
            tbxZboziCislo.Focus();
            tbxZboziCislo.SelectAll();
            tbxZboziNazev.Text = szInfo7;
            tbxMJ.Text = szInfo6;
          }


        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
          MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        }
      }
    }
  }

}
