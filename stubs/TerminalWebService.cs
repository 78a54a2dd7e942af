// Stand-in for the warehouse's terminal web service (CallWebServicesProject), a server that cannot
// be had here. It runs in the program's own process and does the service's work on its own data:
// the DataSet XML file <ServiceName>.xml in the program's folder, read at InitializeWebService and
// written back after every change. BHTTerminal.xml beside this file is the sample.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

namespace CallWebServicesProject
{
    public class TerminalWebService
    {
        private string m_szIPAdress;
        private string m_szServiceName;
        private SluzbaTerminal m_sluzba;

        public string IPAdress
        {
            get { return m_szIPAdress; }
            set { m_szIPAdress = value; }
        }

        public string ServiceName
        {
            get { return m_szServiceName; }
            set { m_szServiceName = value; }
        }

        public SluzbaTerminal WebServiceTerminal
        {
            get { return m_sluzba; }
        }

        public void InitializeWebService()
        {
            m_sluzba = new SluzbaTerminal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_szServiceName + ".xml"));
        }
    }

    /// <summary>
    /// The service object. Inventory states: 0 open, 1 interrupted, 2 closed. Position states: 0 to
    /// do, 1 postponed, 2 done. Pallet states: 0 to check, 1 checked, 2 missing. Item states: 0 to
    /// count, 1 counted, 2 not found.
    /// </summary>
    public class SluzbaTerminal
    {
        private static readonly string[] m_aSchema =
        {
            "Inventura IDInventura:i Nazev Typ:i Stav:i",
            "Pozice IDPozice:i IDInventura:i Kod Kontrola:i Stav:i",
            "Paleta IDPaleta:i IDPozice:i Kod Stav:i",
            "Zbozi IDZbozi:i Cislo Kod Nazev MJ TypSarze:i MusiSken:i",
            "Polozka IDPolozka:i IDPaleta:i IDZbozi:i Pocet:d Sarze Skoda Poradi:i Stav:i",
            "Zaznam IDPaleta:i IDZbozi:i Pocet:d Sarze Skoda",
            "Verze Program Verze"
        };

        private string m_szSoubor;
        private DataSet m_ds;

        public SluzbaTerminal(string szSoubor)
        {
            m_szSoubor = szSoubor;
            m_ds = new DataSet("BHTTerminal");
            foreach (string szTabulka in m_aSchema)
            {
                string[] aCasti = szTabulka.Split(' ');
                DataTable dt = m_ds.Tables.Add(aCasti[0]);
                for (int i = 1; i < aCasti.Length; i++)
                {
                    string[] aSloupec = aCasti[i].Split(':');
                    Type typ = aSloupec.Length == 1 ? typeof(string) : aSloupec[1] == "i" ? typeof(int) : typeof(double);
                    dt.Columns.Add(aSloupec[0], typ).DefaultValue = aSloupec.Length == 1 ? (object)"" : 0;
                }
            }
            m_ds.ReadXml(szSoubor, XmlReadMode.IgnoreSchema);
            m_ds.AcceptChanges();
        }

        /// <summary>
        /// The program version the service expects, or "" when it knows none for the program.
        /// </summary>
        public string VerzeProgramu(string szProgram)
        {
            List<DataRow> lst = Najdi("Verze", r => (string)r["Program"] == szProgram);
            return lst.Count > 0 ? (string)lst[0]["Verze"] : "";
        }

        public void BHTInventuraBox_V2(int nIDUser, int nIDBht, int nIDTask, int nAkce, int nTyp, int nIDInventura,
                                       string szPozice, string szPaleta, string szCisloZbozi, double fPocet,
                                       string szSarze, string szSkoda, string szKodZadany, string szKodSken,
                                       int nVstup15, int nVstup16, int nVstup17, int nVstup18, int nVstup19, int nVstup20,
                                       ref string szVystup1, ref string szVystup2, ref string szVystup3, ref string szVystup4,
                                       ref string szVystup5, ref string szVystup6, ref string szVystup7, ref int nVystup8,
                                       ref string szVystup9, ref int nVystup10, ref int nVystup11, ref int nVystup12,
                                       ref int nVystup13, ref double fVystup14, ref int nVystup15, ref int nVystup16,
                                       ref int nVystup17, ref int nVystup18, ref int nChyba)
        {
            Vystup v = new Vystup();
            Dotaz d = new Dotaz(nIDInventura, szPozice, szPaleta, szCisloZbozi, fPocet, szSarze, szSkoda);
            v.nChyba = AkcePalety(nAkce, d, szKodZadany, szKodSken, v);
            Uloz();
            szVystup1 = v.aText[1]; szVystup2 = v.aText[2]; szVystup3 = v.aText[3]; szVystup4 = v.aText[4];
            szVystup5 = v.aText[5]; szVystup6 = v.aText[6]; szVystup7 = v.aText[7]; nVystup8 = v.nVystup8;
            szVystup9 = v.aText[9]; nVystup10 = v.nVystup10; nVystup11 = v.nVystup11; nVystup12 = 0; nVystup13 = 0;
            fVystup14 = 0; nVystup15 = 0; nVystup16 = 0; nVystup17 = 0; nVystup18 = 0; nChyba = v.nChyba;
        }

        public DataSet BHTInventuraBoxKs(int nIDUser, int nIDBht, int nIDTask, int nAkce, int nTyp, int nIDInventura,
                                         string szPozice, string szPaleta, string szCisloZbozi, double fPocet,
                                         string szSarze, string szSkoda, string szKodZadany, string szKodSken,
                                         int nVstup15, int nVstup16, int nIDPozice, int nVstup18, int nVstup19, int nVstup20,
                                         out string szVystup1, out string szVystup2, out string szVystup3, out string szVystup4,
                                         out string szVystup5, out string szVystup6, out string szVystup7, out int nVystup8,
                                         out string szVystup9, out int nVystup10, out int nVystup11, out int nVystup12,
                                         out int nVystup13, out double fVystup14, out int nVystup15, out int nVystup16,
                                         out int nVystup17, out int nVystup18, out int nChyba)
        {
            Vystup v = new Vystup();
            Dotaz d = new Dotaz(nIDInventura, szPozice, szPaleta, szCisloZbozi, fPocet, szSarze, szSkoda);
            v.nChyba = AkceKusy(nAkce, d, nIDPozice, v);
            Uloz();
            szVystup1 = v.aText[1]; szVystup2 = v.aText[2]; szVystup3 = v.aText[3]; szVystup4 = v.aText[4];
            szVystup5 = v.aText[5]; szVystup6 = v.aText[6]; szVystup7 = v.aText[7]; nVystup8 = v.nVystup8;
            szVystup9 = v.aText[9]; nVystup10 = v.nVystup10; nVystup11 = v.nVystup11; nVystup12 = 0; nVystup13 = 0;
            fVystup14 = 0; nVystup15 = 0; nVystup16 = 0; nVystup17 = 0; nVystup18 = 0; nChyba = v.nChyba;
            return v.ds;
        }

        #region Inventura palet

        private int AkcePalety(int nAkce, Dotaz d, string szKodZadany, string szKodSken, Vystup v)
        {
            DataRow drPaleta = PaletaKod(d.nIDInventura, d.szPaleta);
            DataRow drPozice = PoziceKod(d.nIDInventura, d.szPozice);
            DataRow drZbozi;
            DataRow drPolozka;
            switch (nAkce)
            {
                case 1:
                    return Otevri(1, 0, v, 76);

                case 2:
                    if (drPozice == null)
                        return 71;
                    List<DataRow> lstPalety = Najdi("Paleta", r => (int)r["IDPozice"] == (int)drPozice["IDPozice"] && (int)r["Stav"] == 0);
                    if (lstPalety.Count == 0)
                    {
                        drPozice["Stav"] = 2;
                        return 79;
                    }
                    v.aText[2] = v.aText[3] = (string)lstPalety[0]["Kod"];
                    return 0;

                case 3:
                    if (drPaleta == null)
                        return 72;
                    AktualniZbozi(drPaleta, v);
                    return 0;

                case 4:
                case 5:
                    if (drPaleta == null)
                        return 72;
                    drPolozka = PolozkaPalety(drPaleta, d.szCisloZbozi);
                    if (drPolozka == null)
                        return 75;
                    if (nAkce == 4)
                        return (double)drPolozka["Pocet"] != d.fPocet ? 74 : 0;
                    Zaznamenej(drPaleta, (int)drPolozka["IDZbozi"], d);
                    drPolozka["Stav"] = 1;
                    AktualniZbozi(drPaleta, v);
                    return 0;

                case 6:
                case 12:
                    drZbozi = ZboziKod(nAkce == 6 ? szKodZadany : szKodSken);
                    if (drZbozi == null)
                        return 77;
                    v.aText[4] = (string)drZbozi["Cislo"];
                    v.aText[6] = (string)drZbozi["Kod"];
                    v.aText[7] = (string)drZbozi["Nazev"];
                    v.nVystup10 = (int)drZbozi["TypSarze"];
                    return 0;

                case 7:
                    if (drPaleta == null)
                        return 72;
                    drZbozi = ZboziKod(d.szCisloZbozi.Length > 0 ? d.szCisloZbozi : szKodZadany);
                    if (drZbozi == null)
                        return 77;
                    if (PolozkaJinde(drPaleta, (int)drZbozi["IDZbozi"]) != null)
                        return 75;
                    Zaznamenej(drPaleta, (int)drZbozi["IDZbozi"], d);
                    AktualniZbozi(drPaleta, v);
                    return 0;

                case 8:
                    Prerus(d.nIDInventura);
                    return 0;

                case 9:
                    if (drPaleta != null && d.szCisloZbozi.Length > 0)
                    {
                        drZbozi = ZboziKod(d.szCisloZbozi);
                        drPolozka = drZbozi == null ? null : PolozkaJinde(drPaleta, (int)drZbozi["IDZbozi"]);
                        if (drPolozka != null)
                        {
                            drPolozka["IDPaleta"] = drPaleta["IDPaleta"];
                            drPolozka["Stav"] = 1;
                        }
                        if (drZbozi != null)
                            Zaznamenej(drPaleta, (int)drZbozi["IDZbozi"], d);
                    }
                    return Otevri(1, 0, v, 76);

                case 10:
                    DataRow drInventura = Inventura(d.nIDInventura);
                    if (drInventura == null || (int)drInventura["Stav"] == 2)
                        return 76;
                    drInventura["Stav"] = 2;
                    return 0;

                case 11:
                    drZbozi = ZboziKod(d.szCisloZbozi);
                    if (drZbozi == null || (szKodSken != (string)drZbozi["Kod"] && szKodSken != (string)drZbozi["Cislo"]))
                        return 78;
                    return 0;

                case 13:
                    if (drPozice == null)
                        return 71;
                    if ((int)drPozice["Stav"] != 2)
                        drPozice["Stav"] = 1;
                    return 0;

                case 14:
                    if (drPaleta == null)
                        return 72;
                    ZavriPaletu(drPaleta, 1);
                    return 0;

                case 15:
                    if (drPaleta == null)
                        return 72;
                    drPolozka = PolozkaPalety(drPaleta, d.szCisloZbozi);
                    List<DataRow> lstVse = PolozkyPalety(drPaleta, -1);
                    if (drPolozka != null)
                        drPolozka["Poradi"] = (int)lstVse[lstVse.Count - 1]["Poradi"] + 1;
                    return 0;

                case 16:
                    if (drPaleta == null)
                        return 72;
                    if (d.szCisloZbozi.Length == 0)
                    {
                        ZavriPaletu(drPaleta, 2);
                        return 0;
                    }
                    drPolozka = PolozkaPalety(drPaleta, d.szCisloZbozi);
                    if (drPolozka != null)
                        drPolozka["Stav"] = 2;
                    return 0;

                case 23:
                    if (drPozice == null)
                        return 71;
                    drZbozi = ZboziKod(d.szCisloZbozi.Length > 0 ? d.szCisloZbozi : szKodSken);
                    if (drZbozi == null)
                        return 77;
                    if (drPaleta == null)
                    {
                        drPaleta = m_ds.Tables["Paleta"].NewRow();
                        drPaleta["IDPaleta"] = NoveID("Paleta", "IDPaleta");
                        drPaleta["Kod"] = d.szPaleta;
                        m_ds.Tables["Paleta"].Rows.Add(drPaleta);
                    }
                    drPaleta["IDPozice"] = drPozice["IDPozice"];
                    drPaleta["Stav"] = 1;
                    Zaznamenej(drPaleta, (int)drZbozi["IDZbozi"], d);
                    return 0;
            }
            return 70;
        }

        /// <summary>
        /// Action 3's outputs: the first item of the pallet still to count, by order; all empty
        /// when none is left.
        /// </summary>
        private void AktualniZbozi(DataRow drPaleta, Vystup v)
        {
            List<DataRow> lstVse = PolozkyPalety(drPaleta, -1);
            List<DataRow> lstZbyva = PolozkyPalety(drPaleta, 0);
            if (lstZbyva.Count == 0)
                return;
            DataRow drPolozka = lstZbyva[0];
            DataRow drZbozi = Radek("Zbozi", "IDZbozi", (int)drPolozka["IDZbozi"]);
            v.aText[1] = "Paleta " + drPaleta["Kod"] + "\nPoložka " + (lstVse.Count - lstZbyva.Count + 1) + " z " + lstVse.Count;
            v.aText[2] = (string)Radek("Pozice", "IDPozice", (int)drPaleta["IDPozice"])["Kod"];
            v.aText[4] = (string)drZbozi["Cislo"];
            v.aText[5] = (string)drPolozka["Sarze"];
            v.aText[6] = (string)drZbozi["Kod"];
            v.aText[7] = (string)drZbozi["Nazev"];
            v.nVystup8 = (int)drZbozi["TypSarze"];
            v.aText[9] = ((string)drPolozka["Skoda"]).Trim();
            v.nVystup10 = (int)drZbozi["MusiSken"];
        }

        /// <summary>
        /// Marks the pallet checked (1) or missing (2); its position is done when no pallet is left
        /// to check there.
        /// </summary>
        private void ZavriPaletu(DataRow drPaleta, int nStav)
        {
            drPaleta["Stav"] = nStav;
            int nIDPozice = (int)drPaleta["IDPozice"];
            if (Najdi("Paleta", r => (int)r["IDPozice"] == nIDPozice && (int)r["Stav"] == 0).Count == 0)
                Radek("Pozice", "IDPozice", nIDPozice)["Stav"] = 2;
        }

        private List<DataRow> PolozkyPalety(DataRow drPaleta, int nStav)
        {
            List<DataRow> lst = Najdi("Polozka", r => (int)r["IDPaleta"] == (int)drPaleta["IDPaleta"] && (nStav < 0 || (int)r["Stav"] == nStav));
            lst.Sort((a, b) => ((int)a["Poradi"]).CompareTo((int)b["Poradi"]));
            return lst;
        }

        /// <summary>
        /// The item of the given goods number still to count on the pallet.
        /// </summary>
        private DataRow PolozkaPalety(DataRow drPaleta, string szCisloZbozi)
        {
            DataRow drZbozi = ZboziKod(szCisloZbozi);
            if (drZbozi == null)
                return null;
            List<DataRow> lst = Najdi("Polozka", r => (int)r["IDPaleta"] == (int)drPaleta["IDPaleta"] && (int)r["IDZbozi"] == (int)drZbozi["IDZbozi"] && (int)r["Stav"] == 0);
            return lst.Count > 0 ? lst[0] : null;
        }

        /// <summary>
        /// An item of the goods still to count on another pallet of the same inventory.
        /// </summary>
        private DataRow PolozkaJinde(DataRow drPaleta, int nIDZbozi)
        {
            int nIDInventura = InventuraPalety(drPaleta);
            List<DataRow> lst = Najdi("Polozka", r => (int)r["IDZbozi"] == nIDZbozi && (int)r["Stav"] == 0
                                                     && (int)r["IDPaleta"] != (int)drPaleta["IDPaleta"]
                                                     && InventuraPalety(Radek("Paleta", "IDPaleta", (int)r["IDPaleta"])) == nIDInventura);
            return lst.Count > 0 ? lst[0] : null;
        }

        private void Zaznamenej(DataRow drPaleta, int nIDZbozi, Dotaz d)
        {
            m_ds.Tables["Zaznam"].Rows.Add(drPaleta["IDPaleta"], nIDZbozi, d.fPocet, d.szSarze, d.szSkoda.Trim());
        }

        #endregion

        #region Inventura kusů

        private int AkceKusy(int nAkce, Dotaz d, int nIDPozice, Vystup v)
        {
            DataRow drPaleta = PaletaKod(d.nIDInventura, d.szPaleta);
            DataRow drPozice = PoziceKod(d.nIDInventura, d.szPozice);
            bool bNaPozici = drPaleta != null && drPozice != null && (int)drPaleta["IDPozice"] == (int)drPozice["IDPozice"];
            switch (nAkce)
            {
                case 1:
                    return Otevri(2, nIDPozice, v, 73);

                case 2:
                    if (!bNaPozici)
                        return 72;
                    v.aText[1] = "Pozice " + d.szPozice + "\nPaleta " + d.szPaleta;
                    return 0;

                case 3:
                    DataRow drZbozi = ZboziKod(d.szCisloZbozi);
                    if (drZbozi == null)
                        return 77;
                    if (!bNaPozici)
                        return 72;
                    List<DataRow> lst = Najdi("Zaznam", r => (int)r["IDPaleta"] == (int)drPaleta["IDPaleta"] && (int)r["IDZbozi"] == (int)drZbozi["IDZbozi"]);
                    DataRow drZaznam = lst.Count > 0 ? lst[0] : m_ds.Tables["Zaznam"].Rows.Add(drPaleta["IDPaleta"], drZbozi["IDZbozi"], 0.0, "", "");
                    drZaznam["Pocet"] = (double)drZaznam["Pocet"] + 1;
                    v.aText[1] = "Paleta " + d.szPaleta + "\n" + drZbozi["Nazev"] + ": " + drZaznam["Pocet"] + " " + drZbozi["MJ"];
                    v.aText[6] = (string)drZbozi["MJ"];
                    v.aText[7] = (string)drZbozi["Nazev"];
                    return 0;

                case 4:
                    if (drPozice == null)
                        return 71;
                    drPozice["Stav"] = 2;
                    return 0;

                case 6:
                    v.ds = new DataSet();
                    DataTable dt = v.ds.Tables.Add("Pozice");
                    dt.Columns.Add("IDPozice", typeof(int));
                    dt.Columns.Add("Kod", typeof(string));
                    foreach (DataRow dr in PoziceInventury(d.nIDInventura))
                        dt.Rows.Add(dr["IDPozice"], dr["Kod"]);
                    return 0;

                case 7:
                    if (drPaleta == null)
                        return 72;
                    foreach (DataRow dr in Najdi("Zaznam", r => (int)r["IDPaleta"] == (int)drPaleta["IDPaleta"]))
                        dr.Delete();
                    return 0;

                case 8:
                    Prerus(d.nIDInventura);
                    return 0;
            }
            return 70;
        }

        #endregion

        #region Společné

        /// <summary>
        /// Action 1: opens or resumes the inventory of the type that is not closed, and gives the
        /// chosen position or the first one to do, then the postponed ones. nChybaKonec is returned
        /// when no position is left.
        /// </summary>
        private int Otevri(int nTyp, int nIDPozice, Vystup v, int nChybaKonec)
        {
            List<DataRow> lstInventury = Najdi("Inventura", r => (int)r["Typ"] == nTyp && (int)r["Stav"] != 2);
            if (lstInventury.Count == 0)
                return 73;
            DataRow drInventura = lstInventury[0];
            int nIDInventura = (int)drInventura["IDInventura"];
            v.nVystup8 = nIDInventura;
            List<DataRow> lstPozice = PoziceInventury(nIDInventura);
            DataRow drPozice = null;
            foreach (DataRow dr in lstPozice)
            {
                if (nIDPozice != 0)
                {
                    if ((int)dr["IDPozice"] == nIDPozice)
                        drPozice = dr;
                }
                else if (drPozice == null || (int)dr["Stav"] < (int)drPozice["Stav"])
                    drPozice = dr;
            }
            if (drPozice == null)
                return nChybaKonec;
            v.nVystup11 = nIDInventura;
            v.aText[2] = (string)drPozice["Kod"];
            int nVse = Najdi("Pozice", r => (int)r["IDInventura"] == nIDInventura).Count;
            v.aText[1] = drInventura["Nazev"] + "\nPozice " + (nVse - lstPozice.Count + 1) + " z " + nVse;
            if ((int)drPozice["Kontrola"] == 1)
                v.aText[1] += "\nNásledná kontrola";
            if ((int)drInventura["Stav"] == 1)
            {
                v.aText[1] += "\nPokračování přerušené inventury";
                drInventura["Stav"] = 0;
            }
            return 0;
        }

        /// <summary>
        /// Positions of the inventory that are not done, in their order.
        /// </summary>
        private List<DataRow> PoziceInventury(int nIDInventura)
        {
            return Najdi("Pozice", r => (int)r["IDInventura"] == nIDInventura && (int)r["Stav"] != 2);
        }

        /// <summary>
        /// Action 8: the inventory is interrupted.
        /// </summary>
        private void Prerus(int nIDInventura)
        {
            DataRow drInventura = Inventura(nIDInventura);
            if (drInventura != null)
                drInventura["Stav"] = 1;
        }

        private DataRow Inventura(int nIDInventura)
        {
            List<DataRow> lst = Najdi("Inventura", r => (int)r["IDInventura"] == nIDInventura);
            return lst.Count > 0 ? lst[0] : null;
        }

        private DataRow PoziceKod(int nIDInventura, string szKod)
        {
            List<DataRow> lst = Najdi("Pozice", r => (int)r["IDInventura"] == nIDInventura && (string)r["Kod"] == szKod);
            return lst.Count > 0 ? lst[0] : null;
        }

        private DataRow PaletaKod(int nIDInventura, string szKod)
        {
            List<DataRow> lst = Najdi("Paleta", r => (string)r["Kod"] == szKod && InventuraPalety(r) == nIDInventura);
            return lst.Count > 0 ? lst[0] : null;
        }

        private int InventuraPalety(DataRow drPaleta)
        {
            return (int)Radek("Pozice", "IDPozice", (int)drPaleta["IDPozice"])["IDInventura"];
        }

        /// <summary>
        /// Goods by their code or their number.
        /// </summary>
        private DataRow ZboziKod(string szKod)
        {
            List<DataRow> lst = Najdi("Zbozi", r => szKod != "" && ((string)r["Kod"] == szKod || (string)r["Cislo"] == szKod));
            return lst.Count > 0 ? lst[0] : null;
        }

        private int NoveID(string szTabulka, string szSloupec)
        {
            int nMax = 0;
            foreach (DataRow dr in Najdi(szTabulka, r => true))
                nMax = Math.Max(nMax, (int)dr[szSloupec]);
            return nMax + 1;
        }

        private DataRow Radek(string szTabulka, string szSloupec, int nID)
        {
            return Najdi(szTabulka, r => (int)r[szSloupec] == nID)[0];
        }

        private List<DataRow> Najdi(string szTabulka, Predicate<DataRow> podminka)
        {
            List<DataRow> lst = new List<DataRow>();
            foreach (DataRow dr in m_ds.Tables[szTabulka].Rows)
            {
                if (dr.RowState != DataRowState.Deleted && podminka(dr))
                    lst.Add(dr);
            }
            return lst;
        }

        private void Uloz()
        {
            if (!m_ds.HasChanges())
                return;
            m_ds.AcceptChanges();
            m_ds.WriteXml(m_szSoubor);
        }

        #endregion

        private class Dotaz
        {
            public int nIDInventura;
            public string szPozice;
            public string szPaleta;
            public string szCisloZbozi;
            public double fPocet;
            public string szSarze;
            public string szSkoda;

            public Dotaz(int nIDInventura, string szPozice, string szPaleta, string szCisloZbozi, double fPocet, string szSarze, string szSkoda)
            {
                this.nIDInventura = nIDInventura;
                this.szPozice = szPozice ?? "";
                this.szPaleta = szPaleta ?? "";
                this.szCisloZbozi = szCisloZbozi ?? "";
                this.fPocet = fPocet;
                this.szSarze = szSarze ?? "";
                this.szSkoda = szSkoda ?? "";
            }
        }

        private class Vystup
        {
            public string[] aText = { "", "", "", "", "", "", "", "", "", "" };
            public int nVystup8;
            public int nVystup10;
            public int nVystup11;
            public int nChyba;
            public DataSet ds;
        }
    }
}
