using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyteNor.Tests
{
    /// <summary>
    /// Drives a screen as the start builds it, on its own copy of the sample data. Steps run one by
    /// one from a timer on the screen's UI thread, so message boxes and dialogs opened on the way
    /// can be answered; each step acts on the top open form.
    /// </summary>
    public class Ridic
    {
        public readonly List<string> Zpravy = new List<string>();
        public readonly string Soubor;
        public Form Hlavni;
        public bool Vynuceno;
        private readonly string m_szDruh;
        private readonly string m_szSluzba;
        private object m_sluzba;

        public Ridic(string szDruh)
        {
            m_szDruh = szDruh;
            m_szSluzba = "Test" + Guid.NewGuid().ToString("N");
            Soubor = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_szSluzba + ".xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BHTTerminal.xml"), Soubor);
        }

        /// <summary>
        /// Changes the sample data before the start (a regular expression replaced).
        /// </summary>
        public Ridic Uprav(string szVzor, string szNahrada)
        {
            string szData = File.ReadAllText(Soubor);
            Assert.Matches(szVzor, szData);
            File.WriteAllText(Soubor, Regex.Replace(szData, szVzor, szNahrada));
            return this;
        }

        /// <summary>
        /// Shows the screen with ShowDialog and runs the steps; returns once it has closed. A screen
        /// still open a while after the last step is closed by force (Vynuceno).
        /// </summary>
        public Ridic Spust(params Action<Ridic>[] aKroky)
        {
            Exception chyba = null;
            Thread vlakno = new Thread(() =>
            {
                NameValueCollection nastaveni = new NameValueCollection();
                nastaveni["IDUser"] = "1";
                nastaveni["IDBht"] = "1";
                nastaveni["IPAdresa"] = "127.0.0.1";
                nastaveni["Sluzba"] = m_szSluzba;
                Hlavni = Program.VytvorFormular(m_szDruh, nastaveni);
                int nKrok = 0;
                int nCekani = 0;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 100;
                timer.Tick += (s, e) =>
                {
                    if (chyba != null || nKrok >= aKroky.Length)
                    {
                        if (chyba != null || ++nCekani > 10)
                        {
                            Vynuceno = true;
                            ZavriHorni();
                        }
                        return;
                    }
                    // Run outside the tick: a step that opens a modal box must not hold the
                    // timer, which then runs the next step inside that box's loop.
                    Action<Ridic> krok = aKroky[nKrok++];
                    Hlavni.BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            krok(this);
                        }
                        catch (Exception ex)
                        {
                            if (chyba == null)
                                chyba = ex;
                        }
                    }));
                };
                timer.Start();
                Hlavni.ShowDialog();
                timer.Stop();
                Hlavni.Dispose();
            });
            vlakno.SetApartmentState(ApartmentState.STA);
            vlakno.Start();
            Assert.True(vlakno.Join(30000), "screen did not close");
            if (chyba != null)
                throw new Exception("step failed", chyba);
            return this;
        }

        /// <summary>
        /// Closes the top open form; called once a tick until the screen has closed.
        /// </summary>
        private static void ZavriHorni()
        {
            Form frm = Horni();
            if (frm == null)
                return;
            if (frm.Modal)
                frm.DialogResult = DialogResult.Cancel;
            frm.Close();
        }

        public static Form Horni()
        {
            Form frmHorni = null;
            foreach (Form frm in Application.OpenForms)
            {
                if (frm.Visible)
                    frmHorni = frm;
            }
            return frmHorni;
        }

        public static T Prvek<T>(string szNazev) where T : Control
        {
            Control[] aNalez = Horni().Controls.Find(szNazev, true);
            Assert.True(aNalez.Length == 1, szNazev + " not on " + Horni().Name);
            return (T)aNalez[0];
        }

        public static string Text(string szNazev)
        {
            return Prvek<Control>(szNazev).Text;
        }

        /// <summary>
        /// A scan, through the scanner stand-in's own delivery of a line.
        /// </summary>
        public static void Sken(string szKod)
        {
            ((Scanner.InterfaceDevice.Scanner)Scanner.InterfaceDevice.Scanner.CreateScanner()).Nacteno(szKod);
        }

        /// <summary>
        /// A tap on a button: the focus moves to it first, as a click does, then it is clicked.
        /// </summary>
        public static void Klik(string szTlacitko)
        {
            Button btn = Prvek<Button>(szTlacitko);
            btn.Focus();
            btn.PerformClick();
        }

        /// <summary>
        /// A key pressed on the focused control, through the form's own key processing: the
        /// character message goes first to the pre-processing (mnemonics among it), then, when
        /// that leaves it, to the control itself.
        /// </summary>
        public static void Klavesa(char cKlavesa)
        {
            Control ctl = Horni().ActiveControl;
            Message msg = Message.Create(ctl.Handle, 0x0102, (IntPtr)cKlavesa, IntPtr.Zero);
            if (ctl.PreProcessControlMessage(ref msg) != PreProcessControlState.MessageProcessed)
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                               .Invoke(ctl, new object[] { msg });
        }

        /// <summary>
        /// A key pressed on a control of the top form (the form itself when no name is given).
        /// </summary>
        public static void Stiskni(char cKlavesa, string szPrvek = null)
        {
            Control ctl = szPrvek == null ? Horni() : Prvek<Control>(szPrvek);
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
                           .Invoke(ctl, new object[] { new KeyPressEventArgs(cKlavesa) });
        }

        public static void Pis(string szPole, string szText)
        {
            TextBox txt = Prvek<TextBox>(szPole);
            txt.Focus();
            txt.Text = szText;
        }

        /// <summary>
        /// Answers the message box on top and keeps its text.
        /// </summary>
        public void Odpovez(DialogResult odpoved = DialogResult.OK)
        {
            Form frm = Horni();
            FieldInfo fiText = frm.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True(fiText != null, "no message box, but " + frm.Name);
            Zpravy.Add((string)fiText.GetValue(frm));
            frm.DialogResult = odpoved;
        }

        /// <summary>
        /// Loses (false) or gets back (true) the connection to the service: without it, every call
        /// of the screens throws, as a call to an unreachable service does.
        /// </summary>
        public void Spojeni(bool bSpojeno)
        {
            object ws = Hlavni.GetType().GetField("wsTerminal", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Hlavni);
            FieldInfo fiSluzba = ws.GetType().GetField("m_sluzba", BindingFlags.Instance | BindingFlags.NonPublic);
            if (!bSpojeno)
                m_sluzba = fiSluzba.GetValue(ws);
            fiSluzba.SetValue(ws, bSpojeno ? m_sluzba : null);
        }

        /// <summary>
        /// The service's data as it stands in its file.
        /// </summary>
        public DataTable Data(string szTabulka)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(Soubor);
            return ds.Tables[szTabulka];
        }

        /// <summary>
        /// The recorded counts, "pallet id/goods id/count/batch/damage" each, joined by "; ".
        /// </summary>
        public string Zaznamy()
        {
            List<string> lst = new List<string>();
            DataTable dt = Data("Zaznam");
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                    lst.Add(string.Join("/", dr.ItemArray));
            }
            return string.Join("; ", lst);
        }

        public string Stav(string szTabulka, string szKod)
        {
            foreach (DataRow dr in Data(szTabulka).Rows)
            {
                if ((string)dr["Kod"] == szKod)
                    return (string)dr["Stav"];
            }
            return null;
        }
    }
}
