/*
 * Starts the terminal application by choosing one of three inventory forms from the first
 * command-line argument. The chosen form gets the user, terminal, address and service name from
 * the application configuration, is shown modally, and is disposed when it closes.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Windows.Forms;

namespace CyteNor
{
    public static class Program
    {
        /// <summary>
        /// Bez argumentu inventura palet, "big" inventura palet pro velký displej, "ks" inventura kusů.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // A missing argument becomes "", which the switch treats like any unknown value.
            using (Form frm = VytvorFormular(args.Length > 0 ? args[0] : "", ConfigurationManager.AppSettings))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Vytvoří formulář a nastaví mu uživatele, terminál, adresu a název služby z nastavení.
        /// </summary>
        public static Form VytvorFormular(string szDruh, NameValueCollection nastaveni)
        {
            // Convert.ToInt32 returns 0 for a missing (null) setting and throws FormatException
            // for text that is not a whole number, so a bad IDUser or IDBht stops startup before
            // any form exists.
            int nIDUser = Convert.ToInt32(nastaveni["IDUser"]);
            int nIDBht = Convert.ToInt32(nastaveni["IDBht"]);
            string szIPAdresa = nastaveni["IPAdresa"];
            string szSluzba = nastaveni["Sluzba"];

            // The match is exact and case-sensitive: "big" and "ks" pick their forms, while "BIG"
            // or anything else falls through to the default pallet inventory.
            switch (szDruh)
            {
                case "big":
                    FrmInventura_Big frmBig = new FrmInventura_Big();
                    frmBig.nIDUser = nIDUser;
                    frmBig.nIDBht = nIDBht;
                    frmBig.szIPAdresa = szIPAdresa;
                    frmBig.szSluzba = szSluzba;
                    return frmBig;

                case "ks":
                    FrmInventuraKs frmKs = new FrmInventuraKs();
                    frmKs.nIDUser = nIDUser;
                    frmKs.nIDBht = nIDBht;
                    frmKs.szIPAdresa = szIPAdresa;
                    frmKs.szSluzba = szSluzba;
                    return frmKs;
            }

            FrmInventura frmInv = new FrmInventura();
            frmInv.nIDUser = nIDUser;
            frmInv.nIDBht = nIDBht;
            frmInv.szIPAdresa = szIPAdresa;
            frmInv.szSluzba = szSluzba;
            return frmInv;
        }
    }
}
