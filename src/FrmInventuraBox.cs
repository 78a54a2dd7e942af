/*
 * Runs a modal WinForms screen for counting the goods of one box during an inventory. Input comes
 * from a hand scanner, digit shortcuts and a terminal web service. Load reads a damage list from
 * an XML file and asks the service, in mode 3, for the goods to count. Saving, finishing,
 * skipping, reporting missing goods and scanning a code each send the fields through the same
 * BHTInventuraBox_V2 call with a different mode number, then branch on the returned error code.
 * Goods picked in the FormKod dialog set flags that change how OK saves. The parent FrmInventura
 * supplies the ids, position and box, and on the mode 9 path it receives the returned position and
 * info.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;


namespace CyteNor
{
	/// <summary>
	/// Summary description for FrmInventuraBox.
	/// </summary>
	public class FrmInventuraBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button butOK;
		private string m_szNewKod;
		/// <summary>
		/// True once goods were accepted in the FormKod dialog. It makes butOK_Click save with mode
		/// 7 instead of modes 4 and 5, and it lets an accepted code scan unlock the batch field. It
		/// is cleared on Load, when the dialog is cancelled and after a successful mode 7 save.
		/// </summary>
		private bool m_NewZbozi = false;
		/// <summary>
		/// Backing field of bDisZbozi. It is false after construction. Load reads it once to hide
		/// butNovy, and SetKey reads it on every '3' key.
		/// </summary>
		private bool m_bDisZbozi;
		/// <summary>
		/// When true, butOK_Click refuses to save while the batch field is empty. It is set from
		/// the FormKod dialog's bSarze. It is cleared by an accepted code scan on existing goods,
		/// by a dialog without a batch and by a successful mode 7 save.
		/// </summary>
		private bool m_bMustSarzeZb = false;
		/// <summary>
		/// Set by the new-goods dialog until its goods are saved. The value 2 turns on expiry-date
		/// checks for the batch field.
		/// </summary>
		private int m_TypSberuKodu = 0;
		/// <summary>
		/// Parent inventory form. It holds the user, device, task and inventory ids, the current
		/// position and box, the cisChyba error-text lookup and m_nCarKod. Every web call and error
		/// message here reads it.
		/// </summary>
		private FrmInventura m_frmInventura;
		/// <summary>
		/// Target of ReadXml for the damage list. Load creates it just before FillComboSkoda, which
		/// needs a non-null DataSet to read into.
		/// </summary>
		public System.Data.DataSet m_dsCisSkoda;
		/// <summary>
		/// One entry per row of the damage table, bound as the combo box's data source. nIDSkoda is
		/// the selected value and szText is the shown text.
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
		private System.Windows.Forms.Button butBox;
		private System.Windows.Forms.Button butDalsi;
		private System.Windows.Forms.Button butNenalezen;
		private System.Windows.Forms.Button butNovy;
		/// <summary>
		/// Web service wrapper passed in by the creator. Every server call in this form goes
		/// through its WebServiceTerminal.BHTInventuraBox_V2.
		/// </summary>
		private CallWebServicesProject.TerminalWebService wsTerminal;
		/// <summary>
		/// Scanner shared with the creator and with FormKod. Its Done event is wired to
		/// _scanner_Done from construction until Closed, except while NoveZbozi shows FormKod.
		/// </summary>
		private Scanner.InterfaceDevice.IScanner _scanner;

		/// <summary>
		/// The scan handler is subscribed here, before InitializeComponent creates the controls.
		/// EnableBar is first called at the end of Load, after the fields have been filled from the
		/// service.
		/// </summary>
		public FrmInventuraBox(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.TerminalWebService wsTerminalService)
		{
			_scanner = scanner;
			RegisterEventScanner();
			wsTerminal = wsTerminalService;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// New goods stay allowed unless the creator sets bDisZbozi before the form is loaded.
			m_bDisZbozi = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the base disposal runs here. The scanner handler and the bar are dealt with in
			// FrmInventuraBox_Closed instead.
			base.Dispose( disposing );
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
			this.butBox = new System.Windows.Forms.Button();
			this.butNovy = new System.Windows.Forms.Button();
			this.butNenalezen = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// butOK
			//
			this.butOK.Location = new System.Drawing.Point(142, 218);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(88, 42);
			this.butOK.TabIndex = 15;
			this.butOK.Text = "&1 Ulož";
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			this.butOK.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(2, 114);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 16);
			this.label1.Text = "Název";
			//
			// txtNazev
			//
			this.txtNazev.Location = new System.Drawing.Point(62, 106);
			this.txtNazev.Name = "txtNazev";
			this.txtNazev.ReadOnly = true;
			this.txtNazev.Size = new System.Drawing.Size(168, 23);
			this.txtNazev.TabIndex = 1;
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(2, 198);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 16);
			this.label2.Text = "Škoda";
			//
			// butStorno
			//
			this.butStorno.Location = new System.Drawing.Point(72, 240);
			this.butStorno.Name = "butStorno";
			this.butStorno.Size = new System.Drawing.Size(64, 20);
			this.butStorno.TabIndex = 16;
			this.butStorno.Text = "&0 Přeruš";
			this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
			this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			//
			// butDalsi
			//
			this.butDalsi.Location = new System.Drawing.Point(2, 240);
			this.butDalsi.Name = "butDalsi";
			this.butDalsi.Size = new System.Drawing.Size(64, 20);
			this.butDalsi.TabIndex = 14;
			this.butDalsi.Text = "&2 Další zb";
			this.butDalsi.Click += new System.EventHandler(this.butDalsi_Click);
			this.butDalsi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			//
			// lblInfo
			//
			this.lblInfo.ForeColor = System.Drawing.Color.DarkRed;
			this.lblInfo.Location = new System.Drawing.Point(8, 2);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(224, 80);
			//
			// txtCislo
			//
			this.txtCislo.Location = new System.Drawing.Point(62, 84);
			this.txtCislo.Name = "txtCislo";
			this.txtCislo.ReadOnly = true;
			this.txtCislo.Size = new System.Drawing.Size(168, 23);
			this.txtCislo.TabIndex = 0;
			//
			// label4
			//
			this.label4.Location = new System.Drawing.Point(2, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(50, 16);
			this.label4.Text = "Číslo";
			//
			// txtKod
			//
			this.txtKod.Location = new System.Drawing.Point(62, 128);
			this.txtKod.Name = "txtKod";
			this.txtKod.ReadOnly = true;
			this.txtKod.Size = new System.Drawing.Size(168, 23);
			this.txtKod.TabIndex = 2;
			//
			// label5
			//
			this.label5.Location = new System.Drawing.Point(2, 132);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(29, 16);
			this.label5.Text = "Kód";
			//
			// txtPocet
			//
			this.txtPocet.Location = new System.Drawing.Point(62, 150);
			this.txtPocet.Name = "txtPocet";
			this.txtPocet.Size = new System.Drawing.Size(168, 23);
			this.txtPocet.TabIndex = 3;
			this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
			//
			// label6
			//
			this.label6.Location = new System.Drawing.Point(2, 150);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(52, 16);
			this.label6.Text = "Počet";
			//
			// txtSarze
			//
			this.txtSarze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.txtSarze.Location = new System.Drawing.Point(62, 172);
			this.txtSarze.Name = "txtSarze";
			this.txtSarze.ReadOnly = true;
			this.txtSarze.Size = new System.Drawing.Size(168, 19);
			this.txtSarze.TabIndex = 4;
			this.txtSarze.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			//
			// label7
			//
			this.label7.Location = new System.Drawing.Point(2, 176);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(50, 16);
			this.label7.Text = "Šarže";
			//
			// cboPoskozen
			//
			this.cboPoskozen.Enabled = false;
			this.cboPoskozen.Location = new System.Drawing.Point(62, 194);
			this.cboPoskozen.Name = "cboPoskozen";
			this.cboPoskozen.Size = new System.Drawing.Size(168, 23);
			this.cboPoskozen.TabIndex = 5;
			this.cboPoskozen.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			//
			// butBox
			//
			this.butBox.Location = new System.Drawing.Point(0, 234);
			this.butBox.Name = "butBox";
			this.butBox.Size = new System.Drawing.Size(3, 22);
			this.butBox.TabIndex = 12;
			this.butBox.Text = "3 Box";
			this.butBox.Visible = false;
			this.butBox.Click += new System.EventHandler(this.butBox_Click);
			this.butBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			//
			// butNovy
			//
			this.butNovy.Location = new System.Drawing.Point(72, 218);
			this.butNovy.Name = "butNovy";
			this.butNovy.Size = new System.Drawing.Size(64, 20);
			this.butNovy.TabIndex = 13;
			this.butNovy.Text = "&3 Nové zb.";
			this.butNovy.Click += new System.EventHandler(this.butNovy_Click);
			//
			// butNenalezen
			//
			this.butNenalezen.Location = new System.Drawing.Point(2, 218);
			this.butNenalezen.Name = "butNenalezen";
			this.butNenalezen.Size = new System.Drawing.Size(64, 20);
			this.butNenalezen.TabIndex = 11;
			this.butNenalezen.Text = "&4 Není zb.";
			this.butNenalezen.Click += new System.EventHandler(this.butNenalezen_Click);
			//
			// FrmInventuraBox
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(234, 263);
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
			this.Controls.Add(this.butBox);
			this.Controls.Add(this.butNovy);
			this.Controls.Add(this.butDalsi);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.butStorno);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FrmInventuraBox";
			this.Text = "Inventura palet";
			this.Load += new System.EventHandler(this.FrmInventuraBox_Load);
			this.Closed += new System.EventHandler(this.FrmInventuraBox_Closed);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Subscribes _scanner_Done to the scanner's Done event. Each call must pair with
		/// UnRegisterEventScanner. A second subscribe without an unsubscribe in between makes each
		/// scan run the handler twice.
		/// </summary>
		private void RegisterEventScanner()
		{
			_scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
		}

		/// <summary>
		/// Removal works with a freshly created delegate because delegates for the same target and
		/// method compare equal. Removing a handler that is not subscribed does nothing.
		/// </summary>
		private void UnRegisterEventScanner()
		{
			_scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
		}
		#region Handling scanner event

		/// <summary>
		/// Form-level key handler. The character goes straight to SetKey with no focus checks, so a
		/// digit from 0 to 4 runs the matching button action wherever this event is raised.
		/// </summary>
		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char keyText=e.KeyChar;
			SetKey(keyText, e);
		}

		/// <summary>
		/// Shared key handler for butOK, butStorno, butDalsi, butBox, txtSarze and cboPoskozen. On
		/// a button, Enter becomes that button's digit, and any other key is tried as a digit
		/// shortcut. In a text box the key never reaches SetKey, so digits typed into the batch
		/// field stay text. Example: Enter on butStorno becomes '0', and SetKey then runs
		/// butStorno_Click.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char keyText=e.KeyChar;
			// Backspace returns without setting Handled, so the control keeps its normal editing
			// behaviour.
			if(keyText==(char)Keys.Back) return;
			// The type test is exact, so only plain Button senders take this branch. Every other
			// sender goes to the text box check below.
			if (keyText == '\r' && sender.GetType()==typeof(System.Windows.Forms.Button))
			{
				Button but=(Button)sender;
				if(but==butNenalezen) keyText='4';
				if(but==butDalsi) keyText='2';
				else if(but==butNovy) keyText='3';
				else if(but==butOK) keyText='1';
				else if(but==butStorno) keyText='0';
			}
			else
			{
				// Text boxes only react to Enter here, and they always return before SetKey.
				if(sender.GetType()==typeof(System.Windows.Forms.TextBox))
				{
					if(keyText=='\r')
					{
						TextBox tb=(TextBox)sender;

						if(tb==txtPocet)
						{
							// kontrola co zadano je cislo
							if(!char.IsDigit(e.KeyChar))
							{
								if(txtSarze.ReadOnly==false) 
								{
									txtSarze.Focus();
									txtSarze.SelectAll();
								}
								else
								{
									e.Handled = true;
									this.butOK_Click(this, e);
								}
							}
						}
						else if (tb==txtSarze)
						{
							// kontrola Typ kodu se zda se ze je datumu expiraci
							if(m_TypSberuKodu==2)
							{
								if(backExpirace(txtSarze.Text)==false)
								{
									txtSarze.Focus();
									txtSarze.SelectAll();
									e.Handled=true;
									return;
								}
							}	
							
							// The damage combo gets focus only when it is enabled. Otherwise Enter
							// in the batch field saves at once, even when the field is read-only.
							// Together with txtPocet_KeyPress this gives the keyboard path: count,
							// Enter, batch, Enter.
							if(cboPoskozen.Enabled==true) cboPoskozen.Focus();
							else
							{
								// a vyvolam OK
								e.Handled = true;
								this.butOK_Click(this, e);
							}
						}
					}
					else
					{
						TextBox tb=(TextBox)sender;

						if(tb==txtPocet)
						{
							// kontrola co zadano je cislo
							if(char.IsDigit(e.KeyChar))
							{
							}
							else
							{
								e.Handled = true;
							}
						}
					}
					

					return;
				}
			}

			// Reached by buttons and by the damage combo, so digits typed while the combo has
			// focus also act as shortcuts. A leftover '\r' matches no case and is ignored.
			SetKey(keyText,e);
		}

		/// <summary>
		/// Maps the digit shortcuts on the button captions to their handlers: '0' butStorno_Click,
		/// '1' butOK_Click, '2' butDalsi_Click, '3' butNovy_Click, '4' butNenalezen_Click. Focus
		/// moves to the button before its handler runs. Handled is set afterwards so the digit is
		/// not also typed into a control. Any other character passes through untouched.
		/// </summary>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
		{
			switch (cText) 
			{
				case '0':
					butStorno.Focus();
					butStorno_Click(this,e);	
					e.Handled = true;
					break;
				case '1':
					butOK.Focus();
					butOK_Click(this,e);
					e.Handled = true;
					break;
				case '2':
					butDalsi.Focus();
					butDalsi_Click(this,e);
					e.Handled = true;
					break;
				case '3':
					// When goods entry is disabled, '3' is ignored and Handled stays false, so the
					// key is processed normally.
					if(m_bDisZbozi) break;
					butNovy.Focus();
					butNovy_Click(this,e);
					e.Handled = true;
					break;
				case '4':
					butNenalezen.Focus();
					butNenalezen_Click(this,e);
					e.Handled = true;
					break;
			}
		}
		#endregion

		/// <summary>
		/// Must be set before the form is shown, because Load calls CtiZbozi, which reads it at
		/// once.
		/// </summary>
		public FrmInventura frmInventura
		{
			get {return m_frmInventura;}
			set {m_frmInventura=value;}
		}

		/// <summary>
		/// Load reads it once to hide butNovy, while SetKey reads it on each '3' key. Setting it
		/// after Load blocks the shortcut but leaves the button visible.
		/// </summary>
		public bool bDisZbozi
		{
			get {return m_bDisZbozi;}
			set {m_bDisZbozi=value;}
		}

		/// <summary>
		/// Order matters here. The damage list must be bound before CtiZbozi, which sets the
		/// combo's SelectedValue from the returned damage code.
		/// </summary>
		private void FrmInventuraBox_Load(object sender, System.EventArgs e)
		{
			NastavVelikostFormulare();

			// A fresh DataSet on each load keeps rows from any earlier read out of the table that
			// FillComboSkoda indexes.
			m_dsCisSkoda=new DataSet();                     
			FillComboSkoda();

			// When bDisZbozi is set before the form is shown, adding new goods from this screen is
			// hidden, and SetKey ignores the '3' key.
			if(m_bDisZbozi) butNovy.Visible=false;

			// CtiZbozi fills the fields and sets the count, batch and damage locks from the
			// returned nCarKod.
			CtiZbozi();

			// Load always starts in existing-goods mode, so the first OK goes through mode 4.
			m_NewZbozi=false;

			// The bar is enabled only after the fields and locks are in place.
			_scanner.EnableBar();
		}

		/// <summary>
		/// Switches the form to full screen through the device interop helper, then makes it 20
		/// pixels shorter than the size that call left. Example: a form 320 pixels high becomes
		/// 300.
		/// </summary>
		private void NastavVelikostFormulare()
		{
			NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);

			// Size is read after StartFullScreen, so the 20 pixels come off the full-screen
			// height, not the designer's height.
			Size size= new Size(Size.Width,Size.Height-20);
			Size = size;
		}

		/// <summary>
		/// Asks the service for the goods to count next, using mode 3 with only the user, device,
		/// task, inventory, position and box filled in. The returned number, name, code, batch,
		/// damage code and info text are shown on the form. The returned nCarKod is stored on the
		/// parent and chooses the entry mode. Called from Load, butDalsi_Click and
		/// butNenalezen_Click.
		/// </summary>
		private void CtiZbozi()
		{
			int nErr=0;
			string szInfo="";
			string szPozice="";
			string szDatSber="";
			string szCislo="";
			string szSarze="";
			string szKod="";
			string szNazev="";
			int nTypSber=0;
			string szPoskozen="";
			int nCarKod=0;
			int nBoxAct=0;
			int nIDZbozi = 0;
			int nIDCarKod = 0;
			double dPocetKusu=0;
			int nThov=0;
			int nIDSkNast=0;
			int nIDSklad=0;
			int nIDZboziAkt=0;

			try
			{
				m_szNewKod = "";

				// Argument layout used by every call in this form: user, device and task ids; the
				// mode; a second flag (1 here, 2 for modes 8 and 16); inventory id, position and
				// box; goods number, count, batch, damage code, code and scanned EAN; six zero
				// numbers. The ref outputs follow, ending with the error code nErr.
				wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(	frmInventura.nIDUser, 
																	frmInventura.nIDBht, 
																	frmInventura.nIDTask, 
																	3, 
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
																	0,
																	0,
																	0, 
																	0, 
																	0,
																	0,
																	ref szInfo,
																	ref szPozice, 
																	ref szDatSber, 
																	ref szCislo, 
																	ref szSarze, 
																	ref szKod, 
																	ref szNazev, 
																	ref nTypSber,
																	ref szPoskozen,
																	ref nCarKod,
																	ref nBoxAct,
																	ref nIDZbozi,
																	ref nIDCarKod,
																	ref dPocetKusu, 
																	ref nThov, 
																	ref nIDSkNast,
																	ref nIDSklad, 
																	ref nIDZboziAkt,
																	ref nErr);

				// A non-zero nErr is turned into text by the parent's cisChyba table, and the form
				// is closed.
				if(nErr!=0)
				{
					MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
					Close();
				}
				else
				{
					// The info label shows the service text as is. The number, name, code and
					// batch fields are read-only in the designer.
					lblInfo.Text=szInfo;
					txtCislo.Text=szCislo;
					txtNazev.Text=szNazev;
					txtKod.Text=szKod;
					txtSarze.Text=szSarze;
					// The damage code comes back as text. An empty one selects value 0, and "12"
					// selects the entry whose nIDSkoda is 12. A non-numeric value makes Convert
					// throw, and the catch below reports it.
					cboPoskozen.SelectedValue=(szPoskozen.Length>0 ? Convert.ToInt32(szPoskozen) : 0);
					frmInventura.m_nCarKod=nCarKod;
				}

				// Focus goes to the count first. The nCarKod branch below may move it to txtKod.
				txtPocet.Focus();
				// With nCarKod 1, the count, batch and damage stay locked until a code scan in
				// txtKod is accepted by _scanner_Done, which unlocks the count. With focus on
				// txtKod, the next scan takes the code branch.
				if(nCarKod==1)
				{
					txtPocet.ReadOnly=true;
					txtSarze.ReadOnly=true;
					cboPoskozen.Enabled=false;
					txtKod.Focus();
				}
				else
				{
					// Any other nCarKod leaves the count editable, and the batch keeps whatever
					// ReadOnly state it had.
					txtPocet.ReadOnly=false;
				}
			}
			catch (Exception ex)
			{
				// Any exception here, from the web call or from the damage-code conversion, shows
				// its message and then the no-signal connection message. The form stays open.
				MessageBox.Show(ex.Message);
				MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", 
					"CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
			}

		}

		/// <summary>
		/// Loads the damage list from BHTCisSkoda.xml in the executing assembly's folder, copies
		/// the first table into dataStoreCisSkoda, binds it to cboPoskozen and selects the entry
		/// with id 9999. Returns true on success. Any exception shows its text and returns false,
		/// which leaves the combo unbound. Load ignores the return value.
		/// </summary>
		public bool FillComboSkoda()
		{
			try
			{

				// naplneni combobox
				int nCount=0;

				try
				{
					// The file is looked up next to the executing assembly, not in the current
					// directory.
					string sAssemPath = System.IO.Path.GetDirectoryName(
						System.Reflection.Assembly.GetExecutingAssembly().Location);

					// ReadXml infers the table from the file, so the first column must be the id
					// and the second the label.
					m_dsCisSkoda.ReadXml(sAssemPath+"\\BHTCisSkoda.xml");
					DataTable dtt=m_dsCisSkoda.Tables[0];

					if(dtt!=null)
					{
						// Array elements start with id 0 and null text, and they keep those values
						// if a row's cells fail the type checks below.
						nCount=dtt.Rows.Count;
						dataStoreCisSkoda=new struCisSkoda[nCount];
					}
					else
					{
                        MessageBox.Show("Chybi soubor BHTCisSkoda.xml");
						return false;
					}

					// The counter is reused as the row index for the copy loop.
					nCount=0;

					DataRow dr;
					object tempCell;

					while(nCount<dtt.Rows.Count)
					{
						dr=m_dsCisSkoda.Tables[0].Rows[nCount];
						
						// Column 0 is the id. A cell that is neither string nor int, such as
						// DBNull, leaves the id at 0.
						tempCell=dr[0];
						if(tempCell!=null && (tempCell.GetType()==typeof(string)  || tempCell.GetType()==typeof(int)))
							dataStoreCisSkoda[nCount].nIDSkoda=Convert.ToInt32(tempCell);
						
					
						// Column 1 is the label. The shown text is the id, a space and the label,
						// so id 12 with label "Dent" gives "12 Dent". The save handlers send the
						// first three characters of this text as the damage code, so that entry
						// sends "12 ".
						tempCell=dr[1];
						if(tempCell!=null && tempCell.GetType()==typeof(string) || tempCell.GetType()==typeof(int))
						{
                            // The 9999 entry gets four spaces instead of its id, so its first
                            // three characters, and therefore its damage code, are spaces.
                            if(dataStoreCisSkoda[nCount].nIDSkoda!=9999)
								dataStoreCisSkoda[nCount].szText=dataStoreCisSkoda[nCount].nIDSkoda.ToString()+" "+tempCell.ToString();
							else
                                dataStoreCisSkoda[nCount].szText="    "+tempCell.ToString();
						}

						nCount++;
					}

					// ValueMember and DisplayMember name the struct's members, so struCisSkoda
					// must expose nIDSkoda and szText under exactly those names for the binding to
					// find them.
					this.cboPoskozen.DataSource=dataStoreCisSkoda;
					this.cboPoskozen.ValueMember="nIDSkoda";
					this.cboPoskozen.DisplayMember="szText";

					// 9999 is the starting selection. On Load, CtiZbozi then replaces it with the
					// damage code returned by the service.
					this.cboPoskozen.SelectedValue=9999;
					this.cboPoskozen.Refresh();

					return true;
				}
				catch(Exception e)
				{
					// Reading errors, such as a missing file or a file with no table, end up here
					// and make the method return false.
					MessageBox.Show("FillComboSkoda zachycena chyba:"+e.Message," FillComboSkoda");
				}
			}
			finally
			{
			}
			return false;
		}

		/// <summary>
		/// Handles one scan. The bar is disabled while it runs and re-enabled in finally, so it
		/// comes back even after an exception. What happens depends on focus. In txtKod the code is
		/// checked with mode 11. In txtSarze the scan becomes the batch, after an expiry-date check
		/// when m_TypSberuKodu is 2. With focus anywhere else the scan is dropped.
		/// </summary>
		private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
		{
			_scanner.DisableBar();

			try
			{


				int nErr=0;
				string szInfo="";
				string szPozice="";
				string szDatSber="";
				string szCislo="";
				string szSarze="";
				string szKod="";
				string szNazev="";
				int nTypSber=0;
				string szPoskozen="";
				int nCarKod=0;
				int nBoxAct=0;
                int nIDZbozi = 0;
                int nIDCarKod = 0;
                double dPocetKusu = 0;
				int nThov=0;
                int nIDSkNast = 0;
                int nIDSklad = 0;
                int nIDZboziAkt = 0;

				try
				{				
                    // Focus decides what the scan means. CtiZbozi and the save handlers put focus
                    // on txtKod when nCarKod is 1.
                    if(txtKod.Focused)
                    {
                        //kontrola jestli je to kod zbozi
                        nErr = 0;
                        szInfo = "";
                        szPozice = "";
                        szDatSber = "";
                        szCislo = "";
                        szSarze = "";
                        szKod = "";
                        szNazev = "";
                        nTypSber = 0;
                        szPoskozen = "";
                        nCarKod = 0;
                        nBoxAct = 0;
                        
                        m_szNewKod = "";

                        string szEAN = "";
                        // Only characters matched by JeZnakKodu are kept in the code. Example: a scan
                        // containing a control separator between "ABC" and "12" is sent as
                        // "ABC12".
                        string szData = e.ScannerCode;
                        for (int i = 0; i < szData.Length; i++)
                        {
                            if (JeZnakKodu(szData.Substring(i, 1)))
                                szEAN += szData.Substring(i, 1);
                        }

                        // Mode 11 sends the goods number shown in txtCislo and the filtered scan
                        // as the EAN argument. Only nErr is used from the reply; the returned
                        // fields are not copied into the form.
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
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        ref szInfo,
                                                                        ref szPozice,
                                                                        ref szDatSber,
                                                                        ref szCislo,
                                                                        ref szSarze,
                                                                        ref szKod,
                                                                        ref szNazev,
                                                                        ref nTypSber,
                                                                        ref szPoskozen,
                                                                        ref nCarKod,
                                                                        ref nBoxAct,
                                                                        ref nIDZbozi,
                                                                        ref nIDCarKod,
                                                                        ref dPocetKusu,
                                                                        ref nThov,
                                                                        ref nIDSkNast,
                                                                        ref nIDSklad,
                                                                        ref nIDZboziAkt,
                                                                        ref nErr);

                        // On a rejected code the message is shown and focus returns to txtKod, so
                        // the next scan is checked again.
                        if (nErr != 0)
                        {
                            MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                            txtKod.Focus();
                        }
                        else
                        {
                            // An accepted code unlocks the count. For goods from FormKod the batch
                            // field opens as well. For existing goods the batch and damage stay
                            // locked and any batch requirement is dropped.
                            txtPocet.ReadOnly = false;

                            if (m_NewZbozi)
                            {
                                txtSarze.ReadOnly = false;
                            }
                            else
                            {
                                txtSarze.ReadOnly = true;
                                cboPoskozen.Enabled = false;

                                m_bMustSarzeZb = false;
                            }

                            // Focus moves to the count, so the user can type it and press Enter to
                            // reach the batch field.
                            txtPocet.Focus();
                        }
                    }
                    	//kontrola jestli je it sarze
					else if(txtSarze.Focused) 
                    {
                        // datum expirace
                        if(m_TypSberuKodu==2)
                        {
                            if(backExpirace(e.ScannerCode)==false)
                            {
                                txtSarze.Focus();
                            }
                            else txtSarze.Text=e.ScannerCode; 
                          
                        }
                        else
                        {
                            //ulozim zadanou sarsi
                            txtSarze.Text=e.ScannerCode; 
                        }
                    
                    }
				}
				catch (Exception ex)
				{
					// Any failure shows the exception text and then the connection message. The
					// finally below still re-enables the bar.
					MessageBox.Show(ex.Message);
					MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", 
						"CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
				}
			}
			finally
			{
				// This runs on every exit, including the early paths above.
				_scanner.EnableBar();
			}
		}


		/// <summary>
		/// Opens the new-goods dialog. The scanner handler is removed for the dialog's lifetime, so
		/// scans go only to the dialog. It is restored in finally, with the bar that the dialog
		/// turns off, even when the dialog throws.
		/// </summary>
		private void NoveZbozi()
		{
			try
			{
				UnRegisterEventScanner();

				// kontrola zda je to novy kod
				FormKod frmKod=new FormKod(_scanner, wsTerminal);
				frmKod.frmInventura=frmInventura;

				// On OK, the dialog's code, name and number replace the current goods, the count
				// and batch are cleared, and damage 0 is selected. m_NewZbozi then switches
				// butOK_Click to mode 7.
				if(frmKod.ShowDialog()==DialogResult.OK)
				{
					m_szNewKod=frmKod.szKod;
					txtKod.Text=frmKod.szKod;
					txtNazev.Text=frmKod.szNazev;
					txtCislo.Text=frmKod.szCislo;
					txtPocet.Text="";
					txtSarze.Text="";
					cboPoskozen.SelectedValue=0;

					// The count is unlocked at once, because goods from the dialog need no code
					// scan first.
					txtPocet.ReadOnly=false;
					m_NewZbozi=true;
					txtPocet.Focus();

					// A dialog that reports a batch makes the batch field editable and mandatory
					// and copies its TypSberu into m_TypSberuKodu. Without a batch, the field is
					// disabled and m_TypSberuKodu keeps its earlier value.
					if(frmKod.bSarze)
					{
						txtSarze.Enabled=true;
						txtSarze.ReadOnly=false;
						m_bMustSarzeZb=true;
						m_TypSberuKodu=frmKod.TypSberu;
					}
					else
					{
						m_bMustSarzeZb=false;
						txtSarze.Enabled=false;
						txtSarze.ReadOnly=true;
					}
				}
				else 
				{
					// A cancelled dialog leaves an empty form in existing-goods mode. OK on that
					// form then closes it through the empty-fields check at the start of
					// butOK_Click.
					ClearForm();
					m_NewZbozi=false;
				}
				frmKod.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", 
											"CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
			}
			finally
			{
				// Re-subscribing here undoes the unsubscribe at the top, so the pair stays
				// balanced on every path.
				RegisterEventScanner();
				_scanner.EnableBar();
			}
		}

		/// <summary>
		/// Clears the five text fields only. The damage selection, the info label and the flags are
		/// left as they are. NoveZbozi resets m_NewZbozi itself after calling this.
		/// </summary>
		private void ClearForm()
		{
			txtKod.Text="";
			txtNazev.Text="";
			txtCislo.Text="";
			txtPocet.Text="";
			txtSarze.Text="";
		}

		/// <summary>
		/// Saves the counted quantity for the goods on screen. Existing goods are checked with mode
		/// 4 and then saved with mode 5. Goods from FormKod are saved in one step with mode 7. A
		/// successful save fills the fields from the reply. Error 75 from a save offers mode 9, and
		/// declining opens the new-goods dialog. The finally re-enables the bar on every exit,
		/// including the early validation returns.
		/// </summary>
		protected virtual void butOK_Click(object sender, System.EventArgs e)
		{
            try
            {
                // With no goods number and no name there is nothing to save, so OK just closes the
                // form with DialogResult.OK. This happens, for example, after a cancelled FormKod
                // dialog cleared the fields.
                if (txtCislo.Text == "" && txtNazev.Text == "")
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                // A batch is required only when the new-goods dialog reported one, until those
                // goods are saved.
                if (m_bMustSarzeZb)
                {
                    if (txtSarze.Text.Length == 0)
                    {
                        MessageBox.Show("U daného zboží je nutné zadat sarži.");
                        txtSarze.Focus();
                        return;
                    }
                }
                // The expiry check runs whenever m_TypSberuKodu is 2. An empty batch passes it
                // because backExpirace accepts empty text, so only m_bMustSarzeZb above rejects an
                // empty batch.
                if (m_TypSberuKodu == 2)
                {
                    if (backExpirace(txtSarze.Text) == false)
                    {
                        txtSarze.Focus();
                        return;
                    }
                }

                // Yes/No buttons are shared by the error 74 and error 75 questions below.
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;

                int nErr = 0;
                string szInfo = "";
                string szPozice = "";
                string szDatSber = "";
                string szCislo = "";
                string szSarze = "";
                string szKod = "";
                string szNazev = "";
                int nTypSber = 0;
                string szPoskozen = "";
                int nCarKod = 0;
                int nBoxAct = 0;
                int nIDZbozi = 0;
                int nIDCarKod = 0;
                double dPocetKusu = 0;
                int nThov = 0;
                int nIDSkNast = 0;
                int nIDSklad = 0;
                int nIDZboziAkt = 0;


                // Counts longer than eight characters, such as "123456789", are refused before
                // parsing. Nothing is sent and the fields stay as entered.
                if (txtPocet.Text.Length > 8)
                {
                    MessageBox.Show("Počet kusů mimo rozsah!");
                }
                else
                {
                    // An empty count passes IsDouble, but Double.Parse("") throws, so the catch
                    // below rejects it with the same message. "1.2.3" takes the same path.
                    double nPocetKusu = 0;
                    try
                    {
                        if (IsDouble(txtPocet.Text))
                        {
                            // Parsing uses the invariant culture, so the dot that IsDouble lets
                            // through is the decimal point whatever the device's culture.
                            nPocetKusu = Double.Parse(txtPocet.Text,
                                System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }

                    // Existing goods go through mode 4 and then mode 5. Goods accepted in FormKod
                    // go to mode 7 in the else branch.
                    if (m_NewZbozi == false)
                    {
                        // The damage argument in this and the later calls is the first three
                        // characters of the combo's shown text, or empty when nothing is shown.
                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                        frmInventura.nIDBht,
                                                                        frmInventura.nIDTask,
                                                                        4,
                                                                        1,
                                                                        frmInventura.m_nIDInventura,
                                                                        frmInventura.szPozice,
                                                                        frmInventura.szBox,
                                                                        txtCislo.Text,
                                                                        nPocetKusu,
                                                                        txtSarze.Text,
                                                                        cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                        txtKod.Text,
                                                                        "",
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        ref szInfo,
                                                                        ref szPozice,
                                                                        ref szDatSber,
                                                                        ref szCislo,
                                                                        ref szSarze,
                                                                        ref szKod,
                                                                        ref szNazev,
                                                                        ref nTypSber,
                                                                        ref szPoskozen,
                                                                        ref nCarKod,
                                                                        ref nBoxAct,
                                                                        ref nIDZbozi,
                                                                        ref nIDCarKod,
                                                                        ref dPocetKusu,
                                                                        ref nThov,
                                                                        ref nIDSkNast,
                                                                        ref nIDSklad,
                                                                        ref nIDZboziAkt,
                                                                        ref nErr);

                        // Mode 4 returned no error, so the same values are saved with mode 5 at
                        // once, without asking the user.
                        if (nErr == 0)
                        {
                            // ulozeni prohlidek
                            wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                frmInventura.nIDBht,
                                                                                frmInventura.nIDTask,
                                                                                5,
                                                                                1,
                                                                                frmInventura.m_nIDInventura,
                                                                                frmInventura.szPozice,
                                                                                frmInventura.szBox,
                                                                                txtCislo.Text,
                                                                                nPocetKusu,
                                                                                txtSarze.Text,
                                                                                cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                txtKod.Text,
                                                                                "",
                                                                                0,
                                                                                0,
                                                                                0,
                                                                                0,
                                                                                0,
                                                                                0,
                                                                                ref szInfo,
                                                                                ref szPozice,
                                                                                ref szDatSber,
                                                                                ref szCislo,
                                                                                ref szSarze,
                                                                                ref szKod,
                                                                                ref szNazev,
                                                                                ref nTypSber,
                                                                                ref szPoskozen,
                                                                                ref nCarKod,
                                                                                ref nBoxAct,
                                                                                ref nIDZbozi,
                                                                                ref nIDCarKod,
                                                                                ref dPocetKusu,
                                                                                ref nThov,
                                                                                ref nIDSkNast,
                                                                                ref nIDSklad,
                                                                                ref nIDZboziAkt,
                                                                                ref nErr);


                            // After a save, the reply describes the goods to count next. Its
                            // fields replace the screen, the count is cleared for the next entry
                            // and the parent's m_nCarKod is updated. With nCarKod 1 the form waits
                            // for a code scan, as in CtiZbozi.
                            if (nErr == 0)
                            {
                                lblInfo.Text = szInfo;
                                txtCislo.Text = szCislo;
                                txtNazev.Text = szNazev;
                                txtKod.Text = szKod;
                                txtSarze.Text = szSarze;
                                cboPoskozen.SelectedValue = (szPoskozen.Length > 0 ? Convert.ToInt32(szPoskozen) : 0);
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
                                else txtPocet.Focus();
                            }
                            else
                            {
                                // Error 75 is the only save error that offers a choice. Yes tries
                                // mode 9, and No opens the new-goods dialog through NoveZbozi.
                                // Button2 makes No the default answer.
                                if (nErr == 75)
                                {
                                    result = MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr), "Inventura boxu", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                                    if (result == DialogResult.Yes)
                                    {
                                        // dynamicke umisteni zbozi do box
                                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                        frmInventura.nIDBht,
                                                                                        frmInventura.nIDTask,
                                                                                        9,
                                                                                        1,
                                                                                        frmInventura.m_nIDInventura,
                                                                                        frmInventura.szPozice,
                                                                                        frmInventura.szBox,
                                                                                        txtCislo.Text,
                                                                                        nPocetKusu,
                                                                                        txtSarze.Text,
                                                                                        cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                        txtKod.Text,
                                                                                        "",
                                                                                        0,
                                                                                        0,
                                                                                        0,
                                                                                        0,
                                                                                        0,
                                                                                        0,
                                                                                        ref szInfo,
                                                                                        ref szPozice,
                                                                                        ref szDatSber,
                                                                                        ref szCislo,
                                                                                        ref szSarze,
                                                                                        ref szKod,
                                                                                        ref szNazev,
                                                                                        ref nTypSber,
                                                                                        ref szPoskozen,
                                                                                        ref nCarKod,
                                                                                        ref nBoxAct,
                                                                                        ref nIDZbozi,
                                                                                        ref nIDCarKod,
                                                                                        ref dPocetKusu,
                                                                                        ref nThov,
                                                                                        ref nIDSkNast,
                                                                                        ref nIDSklad,
                                                                                        ref nIDZboziAkt,
                                                                                        ref nErr);

                                        // vraceni zbozi na paletu
                                        if (nErr == 76)
                                        {
                                            // Error 76 from mode 9 is shown first, then mode 10 is
                                            // called with the same values.
                                            MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                            wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                                frmInventura.nIDBht,
                                                                                                frmInventura.nIDTask,
                                                                                                10,
                                                                                                1,
                                                                                                frmInventura.m_nIDInventura,
                                                                                                frmInventura.szPozice,
                                                                                                frmInventura.szBox,
                                                                                                txtCislo.Text,
                                                                                                nPocetKusu,
                                                                                                txtSarze.Text,
                                                                                                cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                                txtKod.Text,
                                                                                                "",
                                                                                                0,
                                                                                                0,
                                                                                                0,
                                                                                                0,
                                                                                                0,
                                                                                                0,
                                                                                                ref szInfo,
                                                                                                ref szPozice,
                                                                                                ref szDatSber,
                                                                                                ref szCislo,
                                                                                                ref szSarze,
                                                                                                ref szKod,
                                                                                                ref szNazev,
                                                                                                ref nTypSber,
                                                                                                ref szPoskozen,
                                                                                                ref nCarKod,
                                                                                                ref nBoxAct,
                                                                                                ref nIDZbozi,
                                                                                                ref nIDCarKod,
                                                                                                ref dPocetKusu,
                                                                                                ref nThov,
                                                                                                ref nIDSkNast,
                                                                                                ref nIDSklad,
                                                                                                ref nIDZboziAkt,
                                                                                                ref nErr);

                                            // Mode 10 returning 0 or 76 closes the form with OK.
                                            // Any other error is shown and the form stays open.
                                            if (nErr == 0 || nErr == 76)
                                            {
                                                DialogResult = DialogResult.OK;
                                                Close();
                                            }
                                            else
                                            {
                                                MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                            }
                                        }
                                        else if (nErr == 0)
                                        {
                                            // A clean mode 9 stores the returned position and info
                                            // text on the parent and closes with Retry. Retry
                                            // keeps this outcome apart from the OK closes.
                                            frmInventura.szPozice = szPozice;
                                            frmInventura.szInfo = szInfo;
                                            DialogResult = DialogResult.Retry;
                                            Close();
                                        }
                                        else
                                        {
                                            MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                        }
                                    }
                                    else// zavolam nove zbozi
                                    {
                                        // Declining placement opens the new-goods dialog, which
                                        // can replace the goods on screen with new goods to be
                                        // saved through mode 7.
                                        NoveZbozi();
                                    }
                                }
                                else
                                {
                                    // Any save error other than 75 is only shown. The fields keep
                                    // what the user entered, so the save can be repeated.
                                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                }
                            }
                        }
                        else
                        {
                            // Error 74 from mode 4 asks the user first. Only a Yes answer goes on
                            // to the mode 5 save, and No leaves the form unchanged. Any other
                            // error is shown.
                            if (nErr == 74)
                            {
                                result = MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr), "Inventura boxu", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                                if (result == DialogResult.Yes)
                                {
                                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                    frmInventura.nIDBht,
                                                                                    frmInventura.nIDTask,
                                                                                    5,
                                                                                    1,
                                                                                    frmInventura.m_nIDInventura,
                                                                                    frmInventura.szPozice,
                                                                                    frmInventura.szBox,
                                                                                    txtCislo.Text,
                                                                                    nPocetKusu,
                                                                                    txtSarze.Text,
                                                                                    cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                    txtKod.Text,
                                                                                    "",
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    ref szInfo,
                                                                                    ref szPozice,
                                                                                    ref szDatSber,
                                                                                    ref szCislo,
                                                                                    ref szSarze,
                                                                                    ref szKod,
                                                                                    ref szNazev,
                                                                                    ref nTypSber,
                                                                                    ref szPoskozen,
                                                                                    ref nCarKod,
                                                                                    ref nBoxAct,
                                                                                    ref nIDZbozi,
                                                                                    ref nIDCarKod,
                                                                                    ref dPocetKusu,
                                                                                    ref nThov,
                                                                                    ref nIDSkNast,
                                                                                    ref nIDSklad,
                                                                                    ref nIDZboziAkt,
                                                                                    ref nErr);

                                    // This branch repeats the mode 5 handling above: the reply
                                    // fields replace the screen, and error 75 leads to the same
                                    // mode 9, mode 10 or NoveZbozi choice.
                                    if (nErr == 0)
                                    {
                                        lblInfo.Text = szInfo;
                                        txtCislo.Text = szCislo;
                                        txtNazev.Text = szNazev;
                                        txtKod.Text = szKod;
                                        txtSarze.Text = szSarze;
                                        cboPoskozen.SelectedValue = (szPoskozen.Length > 0 ? Convert.ToInt32(szPoskozen) : 0);
                                        txtPocet.Text = "";
                                        m_szNewKod = "";
                                        frmInventura.m_nCarKod = nCarKod;

                                        // Here nCarKod 1 locks count and batch and moves focus to
                                        // txtKod. The combo's Enabled state is not changed in this
                                        // branch.
                                        if (nCarKod == 1)
                                        {
                                            txtPocet.ReadOnly = true;
                                            txtSarze.ReadOnly = true;
                                            txtKod.Focus();
                                        }
                                        else txtPocet.Focus();
                                    }
                                    else
                                    {
                                        if (nErr == 75)
                                        {
                                            result = MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr), "Inventura boxu", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                                            if (result == DialogResult.Yes)
                                            {
                                                // dynamicke umisteni zbozi do box
                                                wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                                    frmInventura.nIDBht,
                                                                                                    frmInventura.nIDTask,
                                                                                                    9,
                                                                                                    1,
                                                                                                    frmInventura.m_nIDInventura,
                                                                                                    frmInventura.szPozice,
                                                                                                    frmInventura.szBox,
                                                                                                    txtCislo.Text,
                                                                                                    nPocetKusu,
                                                                                                    txtSarze.Text,
                                                                                                    cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                                    txtKod.Text,
                                                                                                    "",
                                                                                                    0,
                                                                                                    0,
                                                                                                    0,
                                                                                                    0,
                                                                                                    0,
                                                                                                    0,
                                                                                                    ref szInfo,
                                                                                                    ref szPozice,
                                                                                                    ref szDatSber,
                                                                                                    ref szCislo,
                                                                                                    ref szSarze,
                                                                                                    ref szKod,
                                                                                                    ref szNazev,
                                                                                                    ref nTypSber,
                                                                                                    ref szPoskozen,
                                                                                                    ref nCarKod,
                                                                                                    ref nBoxAct,
                                                                                                    ref nIDZbozi,
                                                                                                    ref nIDCarKod,
                                                                                                    ref dPocetKusu,
                                                                                                    ref nThov,
                                                                                                    ref nIDSkNast,
                                                                                                    ref nIDSklad,
                                                                                                    ref nIDZboziAkt,
                                                                                                    ref nErr);

                                                // vraceni zbozi na paletu
                                                if (nErr == 76)
                                                {
                                                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                                        frmInventura.nIDBht,
                                                                                                        frmInventura.nIDTask,
                                                                                                        10,
                                                                                                        1,
                                                                                                        frmInventura.m_nIDInventura,
                                                                                                        frmInventura.szPozice,
                                                                                                        frmInventura.szBox,
                                                                                                        txtCislo.Text,
                                                                                                        nPocetKusu,
                                                                                                        txtSarze.Text,
                                                                                                        cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                                        txtKod.Text,
                                                                                                        "",
                                                                                                        0,
                                                                                                        0,
                                                                                                        0,
                                                                                                        0,
                                                                                                        0,
                                                                                                        0,
                                                                                                        ref szInfo,
                                                                                                        ref szPozice,
                                                                                                        ref szDatSber,
                                                                                                        ref szCislo,
                                                                                                        ref szSarze,
                                                                                                        ref szKod,
                                                                                                        ref szNazev,
                                                                                                        ref nTypSber,
                                                                                                        ref szPoskozen,
                                                                                                        ref nCarKod,
                                                                                                        ref nBoxAct,
                                                                                                        ref nIDZbozi,
                                                                                                        ref nIDCarKod,
                                                                                                        ref dPocetKusu,
                                                                                                        ref nThov,
                                                                                                        ref nIDSkNast,
                                                                                                        ref nIDSklad,
                                                                                                        ref nIDZboziAkt,
                                                                                                        ref nErr);

                                                    if (nErr == 0 || nErr == 76)
                                                    {
                                                        DialogResult = DialogResult.OK;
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
                                                    frmInventura.szInfo = szInfo;
                                                    DialogResult = DialogResult.Retry;
                                                    Close();
                                                }
                                                else
                                                {
                                                    MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                                }
                                            }
                                            else
                                            {
                                                NoveZbozi();
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                        }
                                    }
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
                        // Goods from FormKod are saved in one step with mode 7, without a mode 4
                        // check.
                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                        frmInventura.nIDBht,
                                                                        frmInventura.nIDTask,
                                                                        7,
                                                                        1,
                                                                        frmInventura.m_nIDInventura,
                                                                        frmInventura.szPozice,
                                                                        frmInventura.szBox,
                                                                        txtCislo.Text,
                                                                        nPocetKusu,
                                                                        txtSarze.Text,
                                                                        cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                        txtKod.Text,
                                                                        "",
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        0,
                                                                        ref szInfo,
                                                                        ref szPozice,
                                                                        ref szDatSber,
                                                                        ref szCislo,
                                                                        ref szSarze,
                                                                        ref szKod,
                                                                        ref szNazev,
                                                                        ref nTypSber,
                                                                        ref szPoskozen,
                                                                        ref nCarKod,
                                                                        ref nBoxAct,
                                                                        ref nIDZbozi,
                                                                        ref nIDCarKod,
                                                                        ref dPocetKusu,
                                                                        ref nThov,
                                                                        ref nIDSkNast,
                                                                        ref nIDSklad,
                                                                        ref nIDZboziAkt,
                                                                        ref nErr);

                        // Success fills the fields from the reply, exactly as a mode 5 save does.
                        if (nErr == 0)
                        {
                            lblInfo.Text = szInfo;
                            txtCislo.Text = szCislo;
                            txtNazev.Text = szNazev;
                            txtKod.Text = szKod;
                            txtSarze.Text = szSarze;
                            cboPoskozen.SelectedValue = (szPoskozen.Length > 0 ? Convert.ToInt32(szPoskozen) : 0);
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
                            else txtPocet.Focus();

                            // Only this path resets the new-goods state after a successful save.
                            // Later saves then go through mode 4 again, without the batch rules.
                            m_NewZbozi = false;
                            m_bMustSarzeZb = false;
                            m_TypSberuKodu = 0;
                        }
                        else
                        {
                            // Error 75 after mode 7 offers the same choices as after mode 5. The
                            // new-goods flags are still set, so a later OK uses mode 7 again
                            // unless NoveZbozi changes them.
                            if (nErr == 75)
                            {
                                result = MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr), "Inventura boxu", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                                if (result == DialogResult.Yes)
                                {
                                    // dynamicke umisteni zbozi do box
                                    wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                    frmInventura.nIDBht,
                                                                                    frmInventura.nIDTask,
                                                                                    9,
                                                                                    1,
                                                                                    frmInventura.m_nIDInventura,
                                                                                    frmInventura.szPozice,
                                                                                    frmInventura.szBox,
                                                                                    txtCislo.Text,
                                                                                    nPocetKusu,
                                                                                    txtSarze.Text,
                                                                                    cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                    txtKod.Text,
                                                                                    "",
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    0,
                                                                                    ref szInfo,
                                                                                    ref szPozice,
                                                                                    ref szDatSber,
                                                                                    ref szCislo,
                                                                                    ref szSarze,
                                                                                    ref szKod,
                                                                                    ref szNazev,
                                                                                    ref nTypSber,
                                                                                    ref szPoskozen,
                                                                                    ref nCarKod,
                                                                                    ref nBoxAct,
                                                                                    ref nIDZbozi,
                                                                                    ref nIDCarKod,
                                                                                    ref dPocetKusu,
                                                                                    ref nThov,
                                                                                    ref nIDSkNast,
                                                                                    ref nIDSklad,
                                                                                    ref nIDZboziAkt,
                                                                                    ref nErr);

                                    // vraceni zbozi na paletu
                                    if (nErr == 76)
                                    {
                                        MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                        wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser,
                                                                                            frmInventura.nIDBht,
                                                                                            frmInventura.nIDTask,
                                                                                            10,
                                                                                            1,
                                                                                            frmInventura.m_nIDInventura,
                                                                                            frmInventura.szPozice,
                                                                                            frmInventura.szBox,
                                                                                            txtCislo.Text,
                                                                                            nPocetKusu,
                                                                                            txtSarze.Text,
                                                                                            cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "",
                                                                                            txtKod.Text,
                                                                                            "",
                                                                                            0,
                                                                                            0,
                                                                                            0,
                                                                                            0,
                                                                                            0,
                                                                                            0,
                                                                                            ref szInfo,
                                                                                            ref szPozice,
                                                                                            ref szDatSber,
                                                                                            ref szCislo,
                                                                                            ref szSarze,
                                                                                            ref szKod,
                                                                                            ref szNazev,
                                                                                            ref nTypSber,
                                                                                            ref szPoskozen,
                                                                                            ref nCarKod,
                                                                                            ref nBoxAct,
                                                                                            ref nIDZbozi,
                                                                                            ref nIDCarKod,
                                                                                            ref dPocetKusu,
                                                                                            ref nThov,
                                                                                            ref nIDSkNast,
                                                                                            ref nIDSklad,
                                                                                            ref nIDZboziAkt,
                                                                                            ref nErr);

                                        if (nErr == 0 || nErr == 76)
                                        {
                                            DialogResult = DialogResult.OK;
                                            Close();
                                        }
                                        else
                                        {
                                            MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                        }
                                        // Focus moves to butStorno after the mode 10 outcome,
                                        // whether or not the form was closed.
                                        butStorno.Focus();
                                    }
                                    else if (nErr == 0)
                                    {
                                        frmInventura.szPozice = szPozice;
                                        frmInventura.szInfo = szInfo;
                                        DialogResult = DialogResult.Retry;
                                        Close();
                                    }
                                    else
                                    {
                                        MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                                    }
                                }
                                else
                                {
                                    NoveZbozi();
                                }
                            }
                            else
                            {
                                MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed web call anywhere in the chain shows its message and the connection
                // message. Changes made by earlier successful steps, on the server and in the
                // fields, are kept.
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!",
                    "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

		/// <summary>
		/// Ends the box with mode 8. This is the only call that sends 2 as the fifth argument. It
		/// needs a valid count first; an empty count field counts as 0.
		/// </summary>
		protected virtual void butStorno_Click(object sender, System.EventArgs e)
		{
			// ulozeni prohlidek
			int nErr=0;
			string szInfo="";
			string szPozice="";
			string szDatSber="";
			string szCislo="";
			string szSarze="";
			string szKod="";
			string szNazev="";
			int nTypSber=0;
			string szPoskozen="";
			int nCarKod=0;
			int nBoxAct=0;
            int nIDZbozi = 0;
            int nIDCarKod = 0;
            double dPocetAkt = 0;
			int nThov=0;
            int nIDSkNast = 0;
            int nIDSklad = 0;
            int nIDZboziAkt = 0;

            // Assigned only by the parse below. Every path that leaves it unassigned returns
            // before the web call.
            double dPocetKusu;

			try
			{
				// IsDouble returns true for an empty string, which is taken as 0; a malformed count
				// such as "1.2.3" makes Double.Parse throw and reaches the catch and its message.
				if(IsDouble(txtPocet.Text))
				{
					dPocetKusu = Double.Parse(txtPocet.Text == "" ? "0" : txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else
				{
					MessageBox.Show("Musíte zadat správně počet.");
					return;
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Musíte zadat správně počet.");
				return;
			}

			try
			{
				// Mode 8 sends the current fields and the parsed count. Only nErr is used from the
				// reply.
				wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser, 
																frmInventura.nIDBht, 
																frmInventura.nIDTask, 
																8, 
																2, 
																frmInventura.m_nIDInventura,
																frmInventura.szPozice, 
																frmInventura.szBox, 
																txtCislo.Text, 
																dPocetKusu, 
																txtSarze.Text, 
																cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "", 
																txtKod.Text,
																"",
																0,
																0, 
																0, 
																0, 
																0,
																0,
	                                                            ref szInfo,
																ref szPozice, 
																ref szDatSber, 
																ref szCislo, 
																ref szSarze, 
																ref szKod, 
																ref szNazev, 
																ref nTypSber,
	                                                            ref szPoskozen,
																ref nCarKod,
	                                                            ref nBoxAct,
																ref nIDZbozi,
	                                                            ref nIDCarKod,
																ref dPocetAkt,
																ref nThov, 
																ref nIDSkNast,
																ref nIDSklad, 
																ref nIDZboziAkt,
																ref nErr);

				// Success closes the form with OK. An error is shown and the form stays open.
				if(nErr!=0)
				{
					MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
				}
				else
				{
					butOK.Focus();
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch (Exception ex)
			{
				// Only the web call is covered by this catch. The count was already validated by
				// the block above.
				MessageBox.Show(ex.Message);
				MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", 
					"CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Skips to the next goods. It sends the current fields with mode 15 and, on success,
		/// reloads the screen through CtiZbozi, which uses mode 3. An invalid count stops before
		/// any call. Errors are shown and the screen is left as it was.
		/// </summary>
		private void butDalsi_Click(object sender, System.EventArgs e)
		{
			int nErr=0;
			string szInfo="";
			string szPozice="";
			string szDatSber="";
			string szCislo="";
			string szSarze="";
			string szKod="";
			string szNazev="";
			int nTypSber=0;
			string szPoskozen="";
			int nCarKod=0;
			int nBoxAct=0;
            int nIDZbozi = 0;
            int nIDCarKod = 0;
            double dPocetAkt = 0;
			int nThov=0;
            int nIDSkNast = 0;
            int nIDSklad = 0;
            int nIDZboziAkt = 0;

            double dPocetKusu;

			try
			{
				if(IsDouble(txtPocet.Text))
				{
					// An empty count is mapped to "0" before parsing, so an untouched count field
					// sends 0.
					dPocetKusu = Double.Parse(txtPocet.Text == "" ? "0" : txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else
				{
					MessageBox.Show("Musíte zadat správně počet.");
					return;
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Musíte zadat správně počet.");
				return;
			}

			try
			{
				wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser, 
																frmInventura.nIDBht, 
																frmInventura.nIDTask, 
																15, 
																1, 
																frmInventura.m_nIDInventura,
																frmInventura.szPozice, 
																frmInventura.szBox, 
																txtCislo.Text, 
																dPocetKusu, 
																txtSarze.Text, 
																cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "", 
																txtKod.Text,
																"",
																0,
																0, 
																0, 
																0, 
																0,
																0,
	                                                            ref szInfo,
																ref szPozice, 
																ref szDatSber, 
																ref szCislo, 
																ref szSarze, 
																ref szKod, 
																ref szNazev, 
																ref nTypSber,
	                                                            ref szPoskozen,
																ref nCarKod,
	                                                            ref nBoxAct,
																ref nIDZbozi,
	                                                            ref nIDCarKod,
																ref dPocetAkt,
																ref nThov, 
																ref nIDSkNast,
																ref nIDSklad, 
																ref nIDZboziAkt,
																ref nErr);

				if(nErr!=0)
				{
					MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
				}
				else
				{
					// CtiZbozi asks for the next goods and resets the field locks from the new
					// nCarKod.
					CtiZbozi();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", 
					"CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
			}

		}

		/// <summary>
		/// Opens the new-goods dialog. SetKey only reaches this with '3' when bDisZbozi is false,
		/// and a click is not checked against the flag.
		/// </summary>
		protected virtual void butNovy_Click(object sender, System.EventArgs e)
		{
			NoveZbozi();
		}

		/// <summary>
		/// Handler of the hidden butBox. It places the current goods with mode 9 directly, with the
		/// same 76-then-mode-10 and 0-then-Retry handling as butOK_Click. An empty count is not
		/// mapped to "0" here, so Double.Parse("") throws and the count message is shown.
		/// </summary>
		private void butBox_Click(object sender, System.EventArgs e)
		{
			int nErr=0;
			string szInfo="";
			string szPozice="";
			string szDatSber="";
			string szCislo="";
			string szSarze="";
			string szKod="";
			string szNazev="";
			int nTypSber=0;
			string szPoskozen="";
			int nCarKod=0;
			int nBoxAct=0;
            int nIDZbozi = 0;
            int nIDCarKod = 0;
            double dPocetAkt = 0;
			int nThov=0;
            int nIDSkNast = 0;
            int nIDSklad = 0;
            int nIDZboziAkt = 0;
            double dPocetKusu;

			try
			{
				if(IsDouble(txtPocet.Text))
				{
					dPocetKusu = Double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else
				{
					MessageBox.Show("Musíte zadat správně počet.");
					return;
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Musíte zadat správně počet.");
				return;
			}

			// dynamicke umisteni zbozi do box
			wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser, 
															frmInventura.nIDBht, 
															frmInventura.nIDTask, 
															9, 
															1, 
															frmInventura.m_nIDInventura,
															frmInventura.szPozice, 
															frmInventura.szBox, 
															txtCislo.Text, 
															dPocetKusu, 
															txtSarze.Text, 
															cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "", 
															txtKod.Text,
															"",
                                                            0,
															0, 
															0, 
															0, 
															0,
															0,
                                                            ref szInfo,
															ref szPozice, 
															ref szDatSber, 
															ref szCislo, 
															ref szSarze, 
															ref szKod, 
															ref szNazev, 
															ref nTypSber,
                                                            ref szPoskozen,
															ref nCarKod,
                                                            ref nBoxAct,
															ref nIDZbozi,
                                                            ref nIDCarKod,
															ref dPocetAkt,
															ref nThov, 
															ref nIDSkNast,
															ref nIDSklad, 
															ref nIDZboziAkt,
															ref nErr);

			// Error 76 from mode 9 is shown and followed by mode 10. The form closes with OK when
			// mode 10 returns 0 or 76.
			if(nErr==76)
			{
				MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));

				// vraceni zbozi na paletu
				wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser, 
																frmInventura.nIDBht, 
																frmInventura.nIDTask,
																10, 
																1, 
																frmInventura.m_nIDInventura,
																frmInventura.szPozice, 
																frmInventura.szBox, 
																txtCislo.Text, 
																dPocetKusu,
																txtSarze.Text, 
																cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "", 
																txtKod.Text,
																"",
																0,
																0,
																0,
																0,
                                                                0, 
																0,
                                                                ref szInfo,
																ref szPozice, 
																ref szDatSber, 
																ref szCislo, 
																ref szSarze, 
																ref szKod, 
																ref szNazev, 
																ref nTypSber,
                                                                ref szPoskozen,
																ref nCarKod,
                                                                ref nBoxAct,
																ref nIDZbozi,
                                                                ref nIDCarKod,
																ref dPocetAkt,
																ref nThov, 
																ref nIDSkNast,
																ref nIDSklad, 
																ref nIDZboziAkt,
																ref nErr);

				if(nErr==0 || nErr==76)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
				}
				butStorno.Focus();
			}
			else if(nErr==0)
			{
				// The returned position and info go to the parent. Assigning DialogResult on a
				// form shown with ShowDialog ends the dialog, so Close is not called here.
				frmInventura.szPozice=szPozice;
				frmInventura.szInfo=szInfo;
				DialogResult = DialogResult.Retry;
			}
			else
			{
				MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
			}
		}

		/// <summary>
		/// Reports the goods as not found with mode 16 and second flag 2, sending the count with an
		/// empty field taken as 0. On success, CtiZbozi loads the next goods. Errors are shown and
		/// the screen is left unchanged.
		/// </summary>
		private void butNenalezen_Click(object sender, System.EventArgs e)
		{
			int nErr=0;
			string szInfo="";
			string szPozice="";
			string szDatSber="";
			string szCislo="";
			string szSarze="";
			string szKod="";
			string szNazev="";
			int nTypSber=0;
			string szPoskozen="";
			int nCarKod=0;
			int nBoxAct=0;
            int nIDZbozi = 0;
            int nIDCarKod = 0;
            double dPocetAkt = 0;
			int nThov=0;
            int nIDSkNast = 0;
            int nIDSklad = 0;
            int nIDZboziAkt = 0;
            double dPocetKusu;

			try
			{
				if(IsDouble(txtPocet.Text))
				{
					// As in butDalsi_Click, an empty count becomes 0, while "1.2.3" passes
					// IsDouble but throws in Double.Parse and is caught below.
					dPocetKusu = Double.Parse(txtPocet.Text == "" ? "0" : txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				else
				{
					MessageBox.Show("Musíte zadat správně počet.");
					return;
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Musíte zadat správně počet.");
				return;
			}

			try
			{
				// settime nastaveni box na neexistujici zbozi
				wsTerminal.WebServiceTerminal.BHTInventuraBox_V2(frmInventura.nIDUser, 
																frmInventura.nIDBht, 
																frmInventura.nIDTask, 
																16, 
																2, 
																frmInventura.m_nIDInventura,
																frmInventura.szPozice, 
																frmInventura.szBox, 
																txtCislo.Text, 
																dPocetKusu, 
																txtSarze.Text, 
																cboPoskozen.Text.Length > 0 ? cboPoskozen.Text.Substring(0, 3) : "", 
																txtKod.Text,
																"",
																0,
																0, 
																0, 
																0, 
																0,
																0,
	                                                            ref szInfo,
																ref szPozice, 
																ref szDatSber, 
																ref szCislo, 
																ref szSarze, 
																ref szKod, 
																ref szNazev, 
																ref nTypSber,
	                                                            ref szPoskozen,
																ref nCarKod,
	                                                            ref nBoxAct,
																ref nIDZbozi,
	                                                            ref nIDCarKod,
																ref dPocetAkt,
																ref nThov, 
																ref nIDSkNast,
																ref nIDSklad, 
																ref nIDZboziAkt,
																ref nErr);

				if(nErr!=0)
				{
					MessageBox.Show(frmInventura.cisChyba.GetErrText(nErr));
				}
				else
				{
					// The screen is refilled from mode 3, so the goods just reported are replaced
					// by the next ones.
					CtiZbozi();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", 
					"CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Tests a one-character string against the allowed set: ASCII letters and digits,
		/// underscore, backslash, plus, minus, space, dot, slash, percent, parentheses and comma.
		/// "A" and "-" pass, while "#" and control characters fail. IsMatch looks for any match, so
		/// a longer string passes if any one of its characters is allowed. _scanner_Done only
		/// passes single characters.
		/// </summary>
		public static bool JeZnakKodu(string szRetezec)
		{
			// Inside the character class, \\ is a literal backslash and the + after it is a
			// literal plus, not a quantifier. The Regex is built anew on each call.
			Regex r = new Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
			return  r.IsMatch(szRetezec);
		}

		/// <summary>
		/// Checks an expiry date typed or scanned into the batch field. It returns true when the
		/// date is valid, and also when the text is null or empty. Every rejected form shows the
		/// same message and returns false, so callers only need to refocus the field. A date part
		/// that is not a number is read as 0, which the month check or the DateTime rejects.
		/// </summary>
		private bool backExpirace(string szText)
		{
			// Empty or null text passes, so the expiry check never blocks an empty batch field;
			// m_bMustSarzeZb handles that case.
			if(szText==null || szText.Length==0) return true;

			// Text longer than eight characters is read as a prefixed code. It must start with
			// "15" or "02", and any other prefix is rejected.
			if(szText!=null && szText.Length>8) // isem
			{
				if(szText.Substring(0,2)=="15" || szText.Substring(0,2)=="02")
				{
					if(szText.Substring(0,2)=="15")
					{
						// For "15", the six characters after the prefix are the date as yymmdd.
						// "1525013100" gives year 2025, month 1, day 31 and passes.
						string szTmpDate=szText.Substring(2,6);
						
						if(szTmpDate.Length!=6)
						{
							MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
							return false;
						}
						string szYear=szTmpDate.Substring(0,2);
						// Two-digit years are placed in the 2000s, so "25" becomes 2025. A
						// non-numeric year such as "20ab" parses to 0, which DateTime rejects.
						szYear="20"+szYear;
						int.TryParse(szYear, out int nYear);
						string szMonth=szTmpDate.Substring(2,2);
						string szDay=szTmpDate.Substring(4,2);
						int.TryParse(szMonth, out int nMonth);
						int.TryParse(szDay, out int nDay);

						// Months 0 and above 12 are rejected before DateTime. A day that does not
						// exist in the month, or day 0, makes the DateTime constructor throw, and
						// the catch rejects it.
						if(nMonth!=0 && nMonth<13)
						{
							try
							{
								DateTime dt=new DateTime(nYear,nMonth,nDay);
								return true;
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
					if(szText.Substring(0,2)=="02")
					{
						// For "02", the date sits at characters 18 to 23, so the text needs at
						// least 24 characters. A shorter text gives an empty date and is rejected.
						// "02", then 16 other characters, then "260615" gives 15 June 2026.
						string szTmpDate=szText.Length>=24 ? szText.Substring(18,6) : "";
						
						if(szTmpDate.Length!=6)
						{
							MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
							return false;
						}
						string szYear=szTmpDate.Substring(0,2);
						szYear="20"+szYear;
						int.TryParse(szYear, out int nYear);
						string szMonth=szTmpDate.Substring(2,2);
						string szDay=szTmpDate.Substring(4,2);
						int.TryParse(szMonth, out int nMonth);
						int.TryParse(szDay, out int nDay);

						if(nMonth!=0 && nMonth<13)
						{
							try
							{
								DateTime dt=new DateTime(nYear,nMonth,nDay);
								return true;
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
					else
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
			else if(szText!=null && szText.Length==6) // isem (ee)yymmdd
			{

				// A six-character text is read directly as yymmdd. "250230" is rejected because 30
				// February does not exist, while "250228" passes.
				string szYear=szText.Substring(0,2);
				szYear="20"+szYear;
				int.TryParse(szYear, out int nYear);
				string szMonth=szText.Substring(2,2);
				string szDay=szText.Substring(4,2);
				int.TryParse(szMonth, out int nMonth);
				int.TryParse(szDay, out int nDay);

				if(nMonth!=0 && nMonth<13)
				{
					try
					{
						DateTime dt=new DateTime(nYear,nMonth,nDay);
						return true;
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
			else
			{
				// Lengths 1 to 5, 7 and 8 match no format and are rejected with the same message.
				MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
				return false;
			}
		}

		/// <summary>
		/// Disables the bar and removes the scan handler when the form closes, so later scans no
		/// longer reach this form. This pairs with the subscription made in the constructor.
		/// </summary>
		private void FrmInventuraBox_Closed(object sender, System.EventArgs e)
		{
			_scanner.DisableBar();
			UnRegisterEventScanner();
		}

		/// <summary>
		/// Returns true when every character is a numeric character or a dot, which includes the
		/// empty string. It accepts any number of dots, as in "1.2.3", and rejects signs and
		/// commas, as in "-5" and "1,5". Callers therefore still wrap Double.Parse in try/catch.
		/// char.IsNumber also accepts non-ASCII numeric characters.
		/// </summary>
		internal static bool IsDouble(string numberString)
		{
			char[] characters = numberString.ToCharArray();
			for(int i = 0; i < characters.Length; i++)
			{
				// The first character that is neither numeric nor a dot ends the scan with false.
				if(!char.IsNumber(characters[i]) && characters[i] != '.') return false;
			}

			return true;
		}

		/// <summary>
		/// Key filter for the count field. Digits and the dot are let through, and every other
		/// non-Enter character is dropped by setting Handled. Enter moves focus to the batch field,
		/// where a second Enter, handled in but_KeyPress, saves.
		/// </summary>
		private void txtPocet_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar != '\r')
			{
				// kontrola co zadano je cislo
				if (char.IsDigit(e.KeyChar) || e.KeyChar == '.')
				{
				}
				else
				{
					// Setting Handled keeps the character out of the text box, so the field can
					// only collect digits and dots from the keyboard.
					e.Handled = true;
				}
			}
			else
			{
				// kontrola co zadano je cislo
				if (e.KeyChar == '\r')
				{
					// Focus moves to the batch field even when it is read-only, so the next Enter
					// there still reaches the save in but_KeyPress.
					txtSarze.Focus();
				}
			}
		}
	}
}
