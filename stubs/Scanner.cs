// Stand-in for the terminal's scanner device (Scanner.InterfaceDevice), which cannot be had here.
// Each line read from standard input is one scan. It is raised as Done on the UI thread of the
// screen that registered the scanner, while the scanner is registered and its bar is enabled;
// otherwise the line is dropped, as a scan with the laser off would be.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Scanner.InterfaceDevice
{
    public delegate void ActionReadScannerCodeHandler(object sender, ActionReadScannerCodeEventArgs e);

    public class ActionReadScannerCodeEventArgs : EventArgs
    {
        private string m_szScannerCode;

        public ActionReadScannerCodeEventArgs(string szScannerCode)
        {
            m_szScannerCode = szScannerCode;
        }

        public string ScannerCode
        {
            get { return m_szScannerCode; }
        }
    }

    public interface IScanner
    {
        event ActionReadScannerCodeHandler Done;
        void EnableBar();
        void DisableBar();
        bool IsOpenBar();
        void ErrorBeep();
        void RegisteredEventScanner();
        void UnRegisteredEventScanner();
    }

    /// <summary>
    /// One scanner for the whole process, as on the terminal.
    /// </summary>
    public class Scanner : IScanner
    {
        private static Scanner m_scanner;
        private Control m_ctlUI;
        private bool m_bRegistrovan;
        private bool m_bBar;

        public event ActionReadScannerCodeHandler Done;

        private Scanner()
        {
            Thread vlakno = new Thread(CtiVstup);
            vlakno.IsBackground = true;
            vlakno.Start();
        }

        public static IScanner CreateScanner()
        {
            if (m_scanner == null)
                m_scanner = new Scanner();
            return m_scanner;
        }

        private void CtiVstup()
        {
            TextReader vstup = Console.In;
            string szRadek;
            while ((szRadek = vstup.ReadLine()) != null)
                Nacteno(szRadek);
        }

        /// <summary>
        /// Delivers one scanned code, the way a line from standard input is delivered.
        /// </summary>
        public void Nacteno(string szKod)
        {
            Control ctlUI = m_ctlUI;
            if (ctlUI == null || ctlUI.IsDisposed)
                return;
            ctlUI.BeginInvoke(new MethodInvoker(delegate
            {
                ActionReadScannerCodeHandler done = Done;
                if (m_bRegistrovan && m_bBar && done != null)
                    done(this, new ActionReadScannerCodeEventArgs(szKod));
            }));
        }

        /// <summary>
        /// The screen that registers the scanner receives its scans on its own thread.
        /// </summary>
        public void RegisteredEventScanner()
        {
            if (m_ctlUI == null || m_ctlUI.IsDisposed || m_ctlUI.InvokeRequired)
            {
                m_ctlUI = new Control();
                m_ctlUI.CreateControl();
            }
            m_bRegistrovan = true;
        }

        public void UnRegisteredEventScanner()
        {
            m_bRegistrovan = false;
        }

        public void EnableBar()
        {
            m_bBar = true;
        }

        public void DisableBar()
        {
            m_bBar = false;
        }

        public bool IsOpenBar()
        {
            return m_bBar;
        }

        public void ErrorBeep()
        {
            Console.Write('\a');
        }
    }
}
