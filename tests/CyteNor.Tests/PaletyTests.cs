/*
 * Runs the pallet inventory scenarios as xUnit theories, each once for the small screen ("") and
 * once for the large one ("big"), against a fresh Ridic that owns its own copy of the sample XML
 * data. A test can first rewrite that data with Uprav or Hotovo, then hand Spust an ordered list
 * of steps that scan, type, click or press keys on the top open form. Each Odpovez must come right
 * after the step that opens a message box, because it answers that box and records its text in
 * Zpravy. Afterwards the test asserts on captured control texts, on Zpravy and on the data file,
 * which it reads through Data, Zaznamy and Stav.
 */
using System.Windows.Forms;
using Xunit;

namespace CyteNor.Tests
{
    /// <summary>
    /// Pallet inventory, jobs P1 to P13, on both screen sizes ("" small, "big" large).
    /// </summary>
    public class PaletyTests
    {
        /// <summary>
        /// Expected message texts, compared character for character with Zpravy, which Odpovez
        /// fills from the box's msgbox_text field; any change in the screens' wording must be
        /// repeated here.
        /// </summary>
        private const string Text73 = "Není žádná inventura k provedení, vše je hotovo.";
        private const string Text76 = "Na inventuře už nezbývá žádná pozice, inventura bude uzavřena.";
        private const string Text74 = "Počet se liší od evidovaného. Uložit přesto?";
        private const string Text75 = "Zboží je evidováno na jiné paletě. Přesunout ho na tuto paletu?";
        private const string SpatnyPocet = "Musíte zadat správně počet.";
        /// <summary>
        /// Default text counted by BezSignaluKrat; one P6 test counts a differently worded text
        /// instead.
        /// </summary>
        private const string BezSignalu = "Nelze otevřít dialog složit zásilku, protože není signál!!";
        private const string SpatnaExpirace = "Špatný fotmát datumu expirace. Zadejte znovu.";

        /// <summary>
        /// How many times the lost connection was reported.
        /// </summary>
        private static int BezSignaluKrat(Ridic r, string szText = BezSignalu)
        {
            // Counts only exact matches, so a message that appears twice counts 2, and a
            // differently worded one counts 0.
            return r.Zpravy.FindAll(z => z == szText).Count;
        }

        /// <summary>
        /// Sample data with the pallet inventory's first positions done (all but A-02-02 when
        /// bPosledni, else all four).
        /// </summary>
        private static Ridic Hotovo(string szDruh, bool bPosledni)
        {
            // A one-character regex class matching IDPozice 1 to 3, or 1 to 4; it only works while
            // position ids are single digits, and the P12 tests show that id 4 is A-02-02.
            string szPozice = bPosledni ? "[123]" : "[1234]";
            // Sets Stav from 0 to 2 in every record whose elements appear in exactly this order,
            // keeping group 1 through "${1}". For example, "<IDPozice>2</IDPozice>…<Stav>0"
            // becomes "…<Stav>2". Uprav first asserts that the pattern matches, so a changed data
            // layout fails here rather than silently leaving the data as it was.
            return new Ridic(szDruh).Uprav("(<IDPozice>" + szPozice + "</IDPozice><IDInventura>1</IDInventura><Kod>[^<]*</Kod><Kontrola>\\d</Kontrola><Stav>)0", "${1}2");
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P1_NoOpenInventory_SaysSoAndShowsNoPosition(string szDruh)
        {
            // Starts as null, not "", so the assertion fails if the capturing step never ran.
            string szPozice = null;
            // Regex.Replace rewrites every type-1 record still at Stav 0, so no inventory is left
            // open. The box then appears at start, which is why the first step answers it before
            // reading txtPozice.
            Ridic r = new Ridic(szDruh).Uprav("<Typ>1</Typ><Stav>0</Stav>", "<Typ>1</Typ><Stav>2</Stav>").Spust(
                x => x.Odpovez(),
                x => szPozice = Ridic.Text("txtPozice"));
            Assert.Equal(new[] { Text73 }, r.Zpravy);
            Assert.Equal("", szPozice);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P1_NothingLeft_ClosesTheInventory(string szDruh)
        {
            // With all four positions already at Stav 2, the start shows Text76, and the test
            // expects the inventory row in the file to be set to 2.
            Ridic r = Hotovo(szDruh, false).Spust(x => x.Odpovez());
            Assert.Equal(new[] { Text76 }, r.Zpravy);
            // Data rereads the file, so this checks what the screen saved; DataSet.ReadXml without
            // a schema reads the values as strings, hence "2" and not 2.
            Assert.Equal("2", r.Data("Inventura").Rows[0]["Stav"]);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P2_ScannedPosition_ShowsTheExpectedPallet_WrongCodeIsRefused(string szDruh)
        {
            string szPaleta = null, szPoChybe = null;
            // An unknown position (A-09-09) is refused and txtBox stays empty; the listed position
            // A-01-01 then shows its expected pallet P1001.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-09-09"),
                x => x.Odpovez(),
                x => szPoChybe = Ridic.Text("txtBox"),
                x => Ridic.Sken("A-01-01"),
                x => szPaleta = Ridic.Text("txtBox"));
            Assert.Equal(new[] { "Špatná pozice!" }, r.Zpravy);
            Assert.Equal("", szPoChybe);
            Assert.Equal("P1001", szPaleta);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P3_ScannedPallet_OpensItsFirstGoodsWithTheDamageList(string szDruh)
        {
            string szObrazovka = null, szCislo = null, szNazev = null;
            int nSkody = 0;
            // Scanning P1002 at A-01-01 must be refused before P1001 is accepted; the capture step
            // then reads the pallet screen, whose form name differs by screen size.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1002"),
                x => x.Odpovez(),
                x => Ridic.Sken("P1001"),
                x =>
                {
                    szObrazovka = Ridic.Horni().Name;
                    szCislo = Ridic.Text("txtCislo");
                    szNazev = Ridic.Text("txtNazev");
                    // Prvek asserts that exactly one control with this name exists on the top
                    // form, so a missing combo fails the step, not the assertion.
                    nSkody = Ridic.Prvek<ComboBox>("cboPoskozen").Items.Count;
                });
            Assert.Equal(new[] { "Špatné číslo palety!" }, r.Zpravy);
            Assert.Equal(szDruh == "big" ? "FrmInventuraBox_Big" : "FrmInventuraBox", szObrazovka);
            Assert.Equal("100200", szCislo);
            Assert.Equal("Šroub M8x40", szNazev);
            Assert.Equal(5, nSkody);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P4_CountSaved_NextGoodsShown(string szDruh)
        {
            string szCislo = null;
            // The typed count 10 equals the listed one, so no question is asked; the save records
            // the count and moves on to goods 100201.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Pis("txtPocet", "10"),
                x => Ridic.Klik("butOK"),
                x => szCislo = Ridic.Text("txtCislo"));
            Assert.Empty(r.Zpravy);
            Assert.Equal("100201", szCislo);
            // Zaznamy joins each Zaznam row's columns with "/": pallet 1, goods 1, count 10, then
            // empty batch and damage code.
            Assert.Equal("1/1/10//", r.Zaznamy());
        }

        /// <summary>
        /// The small screen's save; the large one's has no catch for a lost connection.
        /// </summary>
        [Fact]
        public void P4_ConnectionLostOnSave_IsReported_CountKept()
        {
            string szPocet = null;
            // The connection is dropped just before OK and never restored, so the screen closes
            // only when Ridic forces it after the last step. Both Odpovez calls answer the boxes
            // that follow the failed call; only one of them must be BezSignalu.
            Ridic r = new Ridic("").Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Pis("txtPocet", "10"),
                x => x.Spojeni(false),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(),
                x => x.Odpovez(),
                x => szPocet = Ridic.Text("txtPocet"));
            Assert.Equal(1, BezSignaluKrat(r));
            // The typed count stays in the field, and the file holds no record.
            Assert.Equal("10", szPocet);
            Assert.Equal("", r.Zaznamy());
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P4_DifferentCount_AsksAndSavesOnlyOnYes(string szDruh)
        {
            string szPoNe = null, szPoAno = null;
            // Count 9 differs from the listed 10, so Text74 is asked twice. No leaves goods 100200
            // shown and saves nothing, while Yes saves 9 and moves on to 100201.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Pis("txtPocet", "9"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(DialogResult.No),
                x => szPoNe = Ridic.Text("txtCislo"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(DialogResult.Yes),
                x => szPoAno = Ridic.Text("txtCislo"));
            Assert.Equal(new[] { Text74, Text74 }, r.Zpravy);
            Assert.Equal("100200", szPoNe);
            Assert.Equal("100201", szPoAno);
            // One record only, which shows that the answer No wrote nothing.
            Assert.Equal("1/1/9//", r.Zaznamy());
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P4_CountTooLongOrMalformed_IsRefused(string szDruh)
        {
            // Each bad count is answered and replaced in the same session; the order of Zpravy
            // follows the order of the inputs.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Pis("txtPocet", "123456789"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(),
                x => Ridic.Pis("txtPocet", "1.2.3"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez());
            Assert.Equal(new[] { "Počet kusů mimo rozsah!", SpatnyPocet }, r.Zpravy);
            Assert.Equal("", r.Zaznamy());
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P4_NothingLeftOnThePallet_SaveClosesThePalletScreen(string szDruh)
        {
            string szPrazdne = null, szObrazovka = null;
            // butBox moves to the next pallet, P1002, and after its scan the count 6 is saved. The
            // goods fields are then empty because the pallet has nothing left, and a second OK
            // returns to the position screen.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Klik("butBox"),
                x => Ridic.Sken("P1002"),
                x => Ridic.Pis("txtPocet", "6"),
                x => Ridic.Klik("butOK"),
                x => szPrazdne = Ridic.Text("txtCislo") + Ridic.Text("txtNazev"),
                x => Ridic.Klik("butOK"),
                x => szObrazovka = Ridic.Horni().Name);
            Assert.Empty(r.Zpravy);
            Assert.Equal("", szPrazdne);
            Assert.Equal(szDruh == "big" ? "FrmInventura_Big" : "FrmInventura", szObrazovka);
            // The saved batch 261231 is not typed by the test, so it comes from the screen or from
            // the sample data for goods 4.
            Assert.Equal("2/4/6/261231/", r.Zaznamy());
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P5_MustScanGoods_CountLockedUntilItsCodeIsScanned_DamageCodeKept(string szDruh)
        {
            // Each flag starts opposite to its expected value, so a capture step that never ran
            // fails the assertion.
            bool bZamceno = false, bPoJinem = false, bPoSvem = true;
            string szSkoda = null;
            // After goods 1 is saved, the next goods (id 2) needs its own code scanned: the count
            // stays read-only after another goods' code (with one message) and unlocks after its
            // own. Its save then shows goods 3, whose damage combo text is read before it is saved
            // with count 4.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Pis("txtPocet", "10"),
                x => Ridic.Klik("butOK"),
                x => bZamceno = Ridic.Prvek<TextBox>("txtPocet").ReadOnly,
                x => Ridic.Sken("8590001000011"),
                x => x.Odpovez(),
                x => bPoJinem = Ridic.Prvek<TextBox>("txtPocet").ReadOnly,
                x => Ridic.Sken("8590001000028"),
                x => bPoSvem = Ridic.Prvek<TextBox>("txtPocet").ReadOnly,
                x => Ridic.Pis("txtPocet", "5"),
                x => Ridic.Klik("butOK"),
                x => szSkoda = Ridic.Text("cboPoskozen"),
                x => Ridic.Pis("txtPocet", "4"),
                x => Ridic.Klik("butOK"));
            Assert.Equal(new[] { "Načten kód jiného zboží." }, r.Zpravy);
            Assert.True(bZamceno);
            Assert.True(bPoJinem);
            Assert.False(bPoSvem);
            Assert.Equal("102 Promáčknutí", szSkoda);
            // Goods 3 is saved with batch B2026-01 and damage code 102, although the test typed
            // only the count.
            Assert.Equal("1/1/10//; 1/2/5//; 1/3/4/B2026-01/102", r.Zaznamy());
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P6_NewGoodsByKey3AndTypedCode_SavedWithItsBatch_ThenListedGoodsWithoutOne(string szDruh)
        {
            string szZbozi = null;
            // Focusing a button first makes the button the active control, so Klavesa sends '3'
            // through the form's key pre-processing and not into a text field. The new goods is
            // found by its typed code, and its first save is refused until a batch is given.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Prvek<Button>("butDalsi").Focus(),
                x => Ridic.Klavesa('3'),
                x => Ridic.Pis("txtKod", "100600"),
                x => Ridic.Klik("butOK"),
                x => szZbozi = Ridic.Text("txtCislo") + " " + Ridic.Text("txtNazev") + " " + Ridic.Text("txtKod"),
                x => Ridic.Pis("txtPocet", "3"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(),
                x => Ridic.Pis("txtSarze", "B77"),
                x => Ridic.Klik("butOK"),
                x => Ridic.Pis("txtPocet", "10"),
                x => Ridic.Klik("butOK"));
            Assert.Equal("100600 Tmel akrylový 8590001000066", szZbozi);
            Assert.Equal(new[] { "U daného zboží je nutné zadat sarži." }, r.Zpravy);
            // The new goods is recorded as goods 8 with batch B77, and the listed goods 100200
            // that is shown next is saved without one.
            Assert.Equal("1/8/3/B77/; 1/1/10//", r.Zaznamy());
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P6_NewGoods_ScansReachThePalletScreenAfterTheCodeScreen(string szDruh)
        {
            // With txtSarze focused, the scan T-77 is expected to land in the batch field; no box
            // opens, and goods 8 is saved with that batch.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Klik("butNovy"),
                x => Ridic.Pis("txtKod", "100600"),
                x => Ridic.Klik("butOK"),
                x => Ridic.Pis("txtPocet", "3"),
                x => Ridic.Prvek<TextBox>("txtSarze").Focus(),
                x => Ridic.Sken("T-77"),
                x => Ridic.Klik("butOK"));
            Assert.Empty(r.Zpravy);
            Assert.Equal("1/8/3/T-77/", r.Zaznamy());
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P6_NewGoodsByScan_ExpiryDateCheckedBeforeSaving_LettersAndShortCodesRefused(string szDruh)
        {
            string szNazev = null;
            // The new goods is chosen by scanning its code, which fills txtNazev. Three wrong
            // txtSarze inputs are each refused with SpatnaExpirace and answered, and the fourth is
            // saved.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Klik("butNovy"),
                x => Ridic.Sken("8590001000073"),
                x => szNazev = Ridic.Text("txtNazev"),
                x => Ridic.Pis("txtPocet", "2"),
                x => Ridic.Pis("txtSarze", "261399"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(),
                x => Ridic.Pis("txtSarze", "26AB31"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(),
                x => Ridic.Pis("txtSarze", "0212345678901"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(),
                x => Ridic.Pis("txtSarze", "271231"),
                x => Ridic.Klik("butOK"));
            Assert.Equal("Silikon 300 ml", szNazev);
            Assert.Equal(new[] { SpatnaExpirace, SpatnaExpirace, SpatnaExpirace }, r.Zpravy);
            Assert.Equal("1/9/2/271231/", r.Zaznamy());
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P6_GoodsListedOnAnotherPallet_YesMovesItHereAndGoesBackToThePosition(string szDruh)
        {
            string szObrazovka = null, szPaleta = null;
            // Goods 100500 is listed on another pallet, so saving asks Text75. Yes moves it to
            // pallet 1 and returns to the position screen with an empty txtBox.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Klik("butNovy"),
                x => Ridic.Pis("txtKod", "100500"),
                x => Ridic.Klik("butOK"),
                x => Ridic.Pis("txtPocet", "8"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(DialogResult.Yes),
                x => { szObrazovka = Ridic.Horni().Name; szPaleta = Ridic.Text("txtBox"); });
            Assert.Equal(new[] { Text75 }, r.Zpravy);
            Assert.Equal(szDruh == "big" ? "FrmInventura_Big" : "FrmInventura", szObrazovka);
            Assert.Equal("", szPaleta);
            Assert.Equal("1/5/8//", r.Zaznamy());
            // Rows[5] is the sixth Polozka row in the file, which the test expects to belong to
            // pallet 1 after the move.
            Assert.Equal("1", r.Data("Polozka").Rows[5]["IDPaleta"]);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P6_UnknownCodeIsRefused_LostConnectionReported_CancelClearsTheScreen(string szDruh)
        {
            string szPoStornu = null;
            // The unknown code 999999 gives one message. Then, with the connection lost, OK gives
            // two more boxes, one with the differently worded text counted below. After
            // reconnecting, Storno empties the code screen.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Klik("butNovy"),
                x => Ridic.Pis("txtKod", "999999"),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(),
                x => x.Spojeni(false),
                x => Ridic.Klik("butOK"),
                x => x.Odpovez(),
                x => x.Odpovez(),
                x => x.Spojeni(true),
                x => Ridic.Klik("butStorno"),
                x => szPoStornu = Ridic.Text("txtCislo") + Ridic.Text("txtNazev") + Ridic.Text("txtKod"));
            Assert.Equal("Neznámé zboží.", r.Zpravy[0]);
            Assert.Equal(3, r.Zpravy.Count);
            Assert.Equal(1, BezSignaluKrat(r, "Nelze otevřít dialog složení zásilky, protože není signál!!"));
            Assert.Equal("", szPoStornu);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P7_NextGoodsPutsItLast_NotFoundMarksMustScanGoods_BothReload_CountEmpty_LostConnectionReported(string szDruh)
        {
            string szPoDalsim = null, szPoNenalezenem = null;
            // Stiskni calls OnKeyPress on the top form itself: '2' is expected to show the next
            // goods, and '4' to mark goods not found. Repeating both without a connection gives
            // two boxes each, two of them BezSignalu.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => Ridic.Stiskni('2'),
                x => szPoDalsim = Ridic.Text("txtCislo"),
                x => Ridic.Stiskni('4'),
                x => szPoNenalezenem = Ridic.Text("txtCislo"),
                x => x.Spojeni(false),
                x => Ridic.Stiskni('2'),
                x => x.Odpovez(),
                x => x.Odpovez(),
                x => Ridic.Stiskni('4'),
                x => x.Odpovez(),
                x => x.Odpovez());
            Assert.Equal(2, BezSignaluKrat(r));
            Assert.Equal(4, r.Zpravy.Count);
            Assert.Equal("100201", szPoDalsim);
            Assert.Equal("100300", szPoNenalezenem);
            // After '2', the first goods is moved to order 4, and after '4' the second goods gets
            // Stav 2.
            Assert.Equal("4", r.Data("Polozka").Rows[0]["Poradi"]);
            Assert.Equal("2", r.Data("Polozka").Rows[1]["Stav"]);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P8_InterruptOnThePalletScreen_CountEmpty_GoesBackToThePosition_LostConnectionReported(string szDruh)
        {
            string szObrazovka = null;
            // The first '0' fails without a connection and leaves the pallet screen open; after
            // reconnecting, the second '0' returns to the position screen.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => Ridic.Sken("P1001"),
                x => x.Spojeni(false),
                x => Ridic.Stiskni('0'),
                x => x.Odpovez(),
                x => x.Odpovez(),
                x => x.Spojeni(true),
                x => Ridic.Stiskni('0'),
                x => szObrazovka = Ridic.Horni().Name);
            Assert.Equal(1, BezSignaluKrat(r));
            Assert.Equal(2, r.Zpravy.Count);
            Assert.Equal(szDruh == "big" ? "FrmInventura_Big" : "FrmInventura", szObrazovka);
            // The inventory row stays at Stav 1, so the interruption does not close the inventory.
            Assert.Equal("1", r.Data("Inventura").Rows[0]["Stav"]);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P9_NextPallet_ThenNoneLeftAtThePosition_LostConnectionReported(string szDruh)
        {
            string szDalsi = null;
            // The first butBox fails offline with two boxes; after reconnecting, it shows P1002,
            // and a third press reports that no pallet is left, which is the third entry in
            // Zpravy.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Sken("A-01-01"),
                x => x.Spojeni(false),
                x => Ridic.Klik("butBox"),
                x => x.Odpovez(),
                x => x.Odpovez(),
                x => x.Spojeni(true),
                x => Ridic.Klik("butBox"),
                x => szDalsi = Ridic.Text("txtBox"),
                x => Ridic.Klik("butBox"),
                x => x.Odpovez());
            Assert.Equal("P1002", szDalsi);
            Assert.Equal(1, BezSignaluKrat(r));
            Assert.Equal("Na pozici už není žádná další paleta.", r.Zpravy[2]);
            Assert.Equal("1", r.Stav("Paleta", "P1002"));
            // Stav looks up the first row with that Kod; the test expects pallet P1002 at 1 and
            // position A-01-01 at 2.
            Assert.Equal("2", r.Stav("Pozice", "A-01-01"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P10_NextPosition_OnlyOnYes_WithItsInfo_LostConnectionReported(string szDruh)
        {
            string szPoNe = null, szPoAno = null, szInfo = null, szBezSpojeni = null;
            // butPozice asks first: No keeps A-01-01, and Yes moves on to A-01-02 with the
            // follow-up check info. Offline, Yes gives two boxes and leaves A-01-02 unchanged.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Klik("butPozice"),
                x => x.Odpovez(DialogResult.No),
                x => szPoNe = Ridic.Text("txtPozice"),
                x => Ridic.Klik("butPozice"),
                x => x.Odpovez(DialogResult.Yes),
                x => { szPoAno = Ridic.Text("txtPozice"); szInfo = Ridic.Text("lblInfoInv"); },
                x => x.Spojeni(false),
                x => Ridic.Klik("butPozice"),
                x => x.Odpovez(DialogResult.Yes),
                x => x.Odpovez(),
                x => x.Odpovez(),
                x => szBezSpojeni = Ridic.Text("txtPozice"));
            Assert.Equal("A-01-01", szPoNe);
            Assert.Equal("A-01-02", szPoAno);
            Assert.Equal("A-01-02", szBezSpojeni);
            Assert.Equal(1, BezSignaluKrat(r));
            Assert.Contains("Následná kontrola", szInfo);
            // A-01-01 is still at Stav 1 in the file after being left.
            Assert.Equal("1", r.Stav("Pozice", "A-01-01"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P11_MissingPallet_NextPositionIsAFollowUpCheckWithoutNewGoods_LostConnectionReported(string szDruh)
        {
            string szPozice = null, szInfo = null;
            bool bNoveZbozi = true;
            // The regex needs Kod to be followed directly by Stav; it marks P1002 as 1 before the
            // start. With that, confirming P1001 as missing after reconnecting leads straight to
            // A-01-02, where scanning P1003 is expected to hide butNovy.
            Ridic r = new Ridic(szDruh).Uprav("(<Kod>P1002</Kod><Stav>)0", "${1}1").Spust(
                x => Ridic.Sken("A-01-01"),
                x => x.Spojeni(false),
                x => Ridic.Klik("butNenalezen"),
                x => x.Odpovez(DialogResult.Yes),
                x => x.Odpovez(),
                x => x.Odpovez(),
                x => x.Spojeni(true),
                x => Ridic.Klik("butNenalezen"),
                x => x.Odpovez(DialogResult.Yes),
                x => { szPozice = Ridic.Text("txtPozice"); szInfo = Ridic.Text("lblInfoInv"); },
                x => Ridic.Sken("A-01-02"),
                x => Ridic.Sken("P1003"),
                x => bNoveZbozi = Ridic.Prvek<Button>("butNovy").Visible);
            Assert.Equal("A-01-02", szPozice);
            Assert.Contains("Následná kontrola", szInfo);
            Assert.False(bNoveZbozi);
            Assert.Equal(1, BezSignaluKrat(r));
            // The missing pallet P1001 is stored with Stav 2.
            Assert.Equal("2", r.Stav("Paleta", "P1001"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P11_MissingPalletOnTheLastPosition_ClosesTheInventory(string szDruh)
        {
            // Only A-02-02 is left open, so confirming its pallet as missing asks "Jste si jisti?"
            // and then closes the inventory with Text76.
            Ridic r = Hotovo(szDruh, true).Spust(
                x => Ridic.Sken("A-02-02"),
                x => Ridic.Klik("butNenalezen"),
                x => x.Odpovez(DialogResult.Yes),
                x => x.Odpovez());
            // False means the screen closed on its own within Ridic's waiting ticks after the last
            // step and did not need a forced close.
            Assert.False(r.Vynuceno);
            Assert.Equal(new[] { "Jste si jisti?", Text76 }, r.Zpravy);
            Assert.Equal("2", r.Data("Inventura").Rows[0]["Stav"]);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P12_FoundPallet_RecordedAndTheInventoryRestarts(string szDruh)
        {
            string szZbozi = null, szPozice = null;
            // btnJinaPozice starts a found-pallet entry: pallet P1004 is scanned at A-02-02 and
            // goods 100500 is typed. The count 8 is saved for pallet 4, and the screen is expected
            // to restart at A-01-01.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Klik("btnJinaPozice"),
                x => x.Odpovez(DialogResult.Yes),
                x => Ridic.Sken("A-02-02"),
                x => Ridic.Sken("P1004"),
                x => Ridic.Klik("butZbozi"),
                x => Ridic.Pis("txtKod", "100500"),
                x => Ridic.Klik("butOK"),
                x => szZbozi = Ridic.Text("txtZbozi"),
                x => Ridic.Pis("txtPocet", "8"),
                x => Ridic.Klik("butOK"),
                x => szPozice = Ridic.Text("txtPozice"));
            Assert.Equal("Podložka 8", szZbozi);
            Assert.Equal("A-01-01", szPozice);
            Assert.Equal("4/5/8//", r.Zaznamy());
            // Rows[3] is P1004's row, whose IDPozice changes from 3 to 4 (A-02-02); the cancelled
            // test below checks that it stays 3.
            Assert.Equal("4", r.Data("Paleta").Rows[3]["IDPozice"]);
            Assert.Equal("1", r.Stav("Paleta", "P1004"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P12_FoundPalletCancelled_ChangesNothing(string szDruh)
        {
            string szPozice = null;
            // Storno right after the position scan must leave both the records and the pallet's
            // position unchanged.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Klik("btnJinaPozice"),
                x => x.Odpovez(DialogResult.Yes),
                x => Ridic.Sken("A-02-02"),
                x => Ridic.Klik("butStorno"),
                x => szPozice = Ridic.Text("txtPozice"));
            Assert.Equal("A-01-01", szPozice);
            Assert.Equal("", r.Zaznamy());
            Assert.Equal("3", r.Data("Paleta").Rows[3]["IDPozice"]);
        }

        [Theory]
        [InlineData("")]
        [InlineData("big")]
        public void P13_Interrupt_LostConnectionReported_ClosesAndTheNextStartResumes(string szDruh)
        {
            string szPozice = null, szInfo = null;
            // After moving on to A-01-02, butPrerusit fails offline with two boxes; after
            // reconnecting, it closes the screen itself.
            Ridic r = new Ridic(szDruh).Spust(
                x => Ridic.Klik("butPozice"),
                x => x.Odpovez(DialogResult.Yes),
                x => x.Spojeni(false),
                x => Ridic.Klik("butPrerusit"),
                x => x.Odpovez(),
                x => x.Odpovez(),
                x => x.Spojeni(true),
                x => Ridic.Klik("butPrerusit"));
            // Checked before the second Spust, which ends with a forced close because its screen
            // stays open and so sets Vynuceno to true.
            Assert.False(r.Vynuceno);
            Assert.Equal(1, BezSignaluKrat(r));
            // A second Spust on the same Ridic builds a new screen over the same data file and
            // service name, so it sees what the interrupted run saved.
            r.Spust(x => { szPozice = Ridic.Text("txtPozice"); szInfo = Ridic.Text("lblInfoInv"); });
            Assert.Equal("A-01-02", szPozice);
            Assert.Contains("Pokračování přerušené inventury", szInfo);
        }
    }
}
