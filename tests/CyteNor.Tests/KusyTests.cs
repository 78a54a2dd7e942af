/*
 * Drives the piece-inventory screen through Ridic on the sample data "ks". Each test runs its
 * steps in order through Spust: scans, typed text, key presses, clicks, and answers to dialogs
 * given with Odpovez. Values read between steps go into captured locals. The assertions then check
 * the recorded messages, field texts, focus, and, through Zaznamy, Stav and Data, the data the run
 * left behind.
 */
using System.Windows.Forms;
using Xunit;

namespace CyteNor.Tests
{
    /// <summary>
    /// Piece inventory, jobs K1 to K9.
    /// </summary>
    public class KusyTests
    {
        /// <summary>
        /// In the service, a piece inventory with no position left to do makes Otevri return 73,
        /// the number this text is named after.
        /// </summary>
        private const string Text73 = "Není žádná inventura k provedení, vše je hotovo.";

        /// <summary>
        /// Sample data with the piece inventory's positions done: K-01 and K-02, or all three.
        /// </summary>
        private static Ridic Hotovo(string szPozice)
        {
            // The pattern and the ${1}2 replacement are .NET regular-expression syntax. The Stav 0
            // of each Pozice row of inventory 2 whose IDPozice matches the class, such as [56],
            // becomes 2, the done state, and rows at 1 stay as they are. The elements must come in
            // the column order IDPozice, IDInventura, Kod, Kontrola, Stav. The braces are needed
            // because $12 would name group 12.
            return new Ridic("ks").Uprav("(<IDPozice>" + szPozice + "</IDPozice><IDInventura>2</IDInventura><Kod>[^<]*</Kod><Kontrola>\\d</Kontrola><Stav>)0", "${1}2");
        }

        private static bool Fokus(string szPrvek)
        {
            // Focused is the WinForms property that is true only while the control itself has
            // input focus.
            return Ridic.Prvek<Control>(szPrvek).Focused;
        }

        [Fact]
        public void K1_AllDone_SaysSoAndCloses()
        {
            Ridic r = Hotovo("[567]").Spust(x => x.Odpovez());
            Assert.False(r.Vynuceno);
            Assert.Equal(new[] { Text73 }, r.Zpravy);
        }

        [Fact]
        public void K2_ScannedPositionMustMatch_FocusGoesToThePallet()
        {
            bool bPaleta = false;
            Ridic r = new Ridic("ks").Spust(
                x => Ridic.Sken("K-02"),
                x => x.Odpovez(),
                x => Ridic.Sken("K-01"),
                x => bPaleta = Fokus("tbxPaleta"));
            // K-02 is refused because the screen holds K-01 as its position, as K5 reads from
            // tbxPozice.
            Assert.Equal(new[] { "Nesprávně zadána pozice." }, r.Zpravy);
            Assert.True(bPaleta);
        }

        [Fact]
        public void K3_ScannedPalletMustStandAtThePosition_FocusGoesToTheGoods()
        {
            string szPoChybe = null;
            bool bZbozi = false;
            Ridic r = new Ridic("ks").Spust(
                x => Ridic.Sken("K-01"),
                x => Ridic.Sken("K200"),
                x => x.Odpovez(),
                x => szPoChybe = Ridic.Text("tbxPaleta"),
                x => Ridic.Sken("K101"),
                x => bZbozi = Fokus("tbxZboziCislo"));
            // In the service, piece action 2 returns 72 when the pallet is unknown in the
            // inventory or stands at another IDPozice than the scanned position, as K200 does
            // here.
            Assert.Equal(new[] { "Neznámá paleta nebo paleta není na pozici." }, r.Zpravy);
            Assert.Equal("", szPoChybe);
            Assert.True(bZbozi);
        }

        [Fact]
        public void K4_ScannedOrTypedGoods_OnePieceRecorded_UnknownRefused()
        {
            string szSken = null, szPsane = null;
            Ridic r = new Ridic("ks").Spust(
                x => Ridic.Sken("K-01"),
                x => Ridic.Sken("K100"),
                x => Ridic.Sken("8590002000010"),
                x => szSken = Ridic.Text("tbxZboziNazev") + " " + Ridic.Text("tbxMJ"),
                x => Ridic.Sken("8590002000010"),
                x => Ridic.Pis("tbxZboziCislo", "200200"),
                x => Ridic.Stiskni('\r', "tbxZboziCislo"),
                x => szPsane = Ridic.Text("tbxZboziNazev"),
                x => Ridic.Pis("tbxZboziCislo", "999"),
                x => Ridic.Stiskni('\r', "tbxZboziCislo"),
                x => x.Odpovez());
            Assert.Equal("Žárovka E27 60 W ks", szSken);
            Assert.Equal("Vypínač jednopólový", szPsane);
            Assert.Equal(new[] { "Neznámé zboží." }, r.Zpravy);
            // The fields fit the Zaznam columns IDPaleta, IDZbozi, Pocet, Sarze, Skoda. The two
            // scans of 8590002000010 give one record with count 2, because piece action 3 finds
            // that pallet's row for the goods and adds 1. 999 adds nothing.
            Assert.Equal("6/6/2//; 6/7/1//", r.Zaznamy());
        }

        [Fact]
        public void K5_NextPosition_OnlyOnYes()
        {
            string szPoNe = null, szPoAno = null;
            Ridic r = new Ridic("ks").Spust(
                x => Ridic.Klik("btnDalsiPozice"),
                x => x.Odpovez(DialogResult.No),
                x => szPoNe = Ridic.Text("tbxPozice"),
                x => Ridic.Klik("btnDalsiPozice"),
                x => x.Odpovez(DialogResult.Yes),
                x => szPoAno = Ridic.Text("tbxPozice"));
            Assert.Equal("K-01", szPoNe);
            Assert.Equal("K-02", szPoAno);
            // 2 is the done state, which piece action 4 of the service sets on the position row.
            Assert.Equal("2", r.Stav("Pozice", "K-01"));
        }

        [Fact]
        public void K5_LastPositionDone_Closes()
        {
            Ridic r = Hotovo("[56]").Spust(
                x => Ridic.Klik("btnDalsiPozice"),
                x => x.Odpovez(DialogResult.Yes),
                x => x.Odpovez());
            Assert.False(r.Vynuceno);
            Assert.Equal(Text73, r.Zpravy[1]);
        }

        [Fact]
        public void K6_NextPallet_ClearsPalletAndGoods()
        {
            string szPole = null;
            bool bPaleta = false;
            new Ridic("ks").Spust(
                x => Ridic.Sken("K-01"),
                x => Ridic.Sken("K100"),
                x => Ridic.Sken("8590002000010"),
                x => Ridic.Klik("btnDalsiPaleta"),
                x => { szPole = Ridic.Text("tbxPaleta") + Ridic.Text("tbxZboziCislo") + Ridic.Text("tbxZboziNazev"); bPaleta = Fokus("tbxPaleta"); });
            Assert.Equal("", szPole);
            Assert.True(bPaleta);
        }

        [Fact]
        public void K7_OtherPosition_ChosenFromTheList_StornoChangesNothing()
        {
            string szSeznam = null, szPoStornu = null, szVybrana = null;
            new Ridic("ks").Spust(
                x => Ridic.Klik("btnJinaPozice"),
                x =>
                {
                    ListView lst = Ridic.Prvek<ListView>("lstSeznamPozic");
                    // szSeznam starts as null, and += on a null string yields just the added text,
                    // so the list begins with "K-01". SubItems[1] is the second column.
                    foreach (ListViewItem item in lst.Items)
                        szSeznam += item.SubItems[1].Text + " ";
                },
                x => Ridic.Klik("btnStorno"),
                x => szPoStornu = Ridic.Text("tbxPozice"),
                x => Ridic.Klik("btnJinaPozice"),
                x =>
                {
                    ListView lst = Ridic.Prvek<ListView>("lstSeznamPozic");
                    // A ListView allows several selected items by default, so selecting the third
                    // item alone would not drop the first.
                    lst.Items[0].Selected = false;
                    lst.Items[2].Selected = true;
                },
                x => Ridic.Klik("btnOK"),
                x => szVybrana = Ridic.Text("tbxPozice"));
            Assert.Equal("K-01 K-02 K-03 ", szSeznam);
            Assert.Equal("K-01", szPoStornu);
            Assert.Equal("K-03", szVybrana);
        }

        [Fact]
        public void K8_RemovePallet_ItsCountsAreRemoved()
        {
            string szPred = null;
            Ridic r = new Ridic("ks").Spust(
                x => Ridic.Sken("K-01"),
                x => Ridic.Sken("K100"),
                x => Ridic.Sken("8590002000010"),
                x => szPred = x.Zaznamy(),
                x => Ridic.Klik("btnOdstranPal"),
                x => x.Odpovez(DialogResult.Yes));
            // szPred is read inside a step, before the removal. Piece action 7 deletes the
            // pallet's Zaznam rows, and the service's lookups skip deleted rows.
            Assert.Equal("6/6/1//", szPred);
            Assert.Equal("", r.Zaznamy());
        }

        [Fact]
        public void K9_Interrupt_Closes()
        {
            Ridic r = new Ridic("ks").Spust(x => Ridic.Klik("btnPrerusit"));
            Assert.False(r.Vynuceno);
            // 1 is the interrupted state, which Prerus sets for action 8.
            Assert.Equal("1", r.Data("Inventura").Rows[1]["Stav"]);
        }
    }
}
