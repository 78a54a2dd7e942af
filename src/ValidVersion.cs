using System;
using System.Reflection;
using System.Windows.Forms;
using CallWebServicesProject;

namespace DevTerminal.Library
{
    /// <summary>
    /// Kontrola verze programu proti verzi, kterou očekává terminálová služba.
    /// </summary>
    public class ValidVersion
    {
        private TerminalWebService m_wsTerminal;

        public ValidVersion(TerminalWebService wsTerminal)
        {
            m_wsTerminal = wsTerminal;
        }

        /// <summary>
        /// 0 verze souhlasí, 1 služba verzi programu nezná, 2 program je starší, 3 program je novější.
        /// </summary>
        public int CheckVersion(Assembly assem)
        {
            AssemblyName asmName = assem.GetName();
            string szVerze = m_wsTerminal.WebServiceTerminal.VerzeProgramu(asmName.Name);
            if (szVerze.Length == 0)
            {
                MessageBox.Show("Služba nezná verzi programu " + asmName.Name + ".");
                return 1;
            }

            int nPorovnani = asmName.Version.CompareTo(new Version(szVerze));
            if (nPorovnani == 0)
                return 0;
            if (nPorovnani > 0)
                return 3;

            MessageBox.Show("Je k dispozici nová verze programu (" + szVerze + "). Nainstalujte ji prosím.");
            return 2;
        }
    }
}
