/*
 * xUnit tests that drive the terminal through Ridic and check CisChyba on its own. The Ridic tests
 * create one for a screen kind ("", "big" or "ks"), may first pass a pair of strings to Uprav, and
 * run Spust with a callback. They then assert on the values the callback read, or on Zpravy and
 * Vynuceno.
 */
using DevTerminal.Library;
using Xunit;

namespace CyteNor.Tests
{
    public class StartTests
    {
        [Theory]
        [InlineData("", "FrmInventura", "A-01-01", "Inventura palet 2026")]
        [InlineData("big", "FrmInventura_Big", "A-01-01", "Inventura palet 2026")]
        [InlineData("ks", "FrmInventuraKs", "K-01", "Inventura kusů 2026")]
        public void S1_StartOpensTheScreenWithItsFirstPosition(string szDruh, string szObrazovka, string szPozice, string szInventura)
        {
            // These start as null so that if the callback never runs, the assertions fail on null.
            string szNazev = null, szPoz = null, szInfo = null;
            // Only the "ks" screen names its position box "tbxPozice". The other kinds read
            // "txtPozice".
            new Ridic(szDruh).Spust(
                x => { szNazev = Ridic.Horni().Name; szPoz = Ridic.Text(szDruh == "ks" ? "tbxPozice" : "txtPozice"); szInfo = Ridic.Text("lblInfoInv"); });
            Assert.Equal(szObrazovka, szNazev);
            Assert.Equal(szPozice, szPoz);
            Assert.Contains(szInventura, szInfo);
        }

        [Theory]
        [InlineData("", "<Verze>9.0.0.0</Verze>", "Je k dispozici nová verze programu (9.0.0.0). Nainstalujte ji prosím.")]
        [InlineData("big", "<Verze>9.0.0.0</Verze>", "Je k dispozici nová verze programu (9.0.0.0). Nainstalujte ji prosím.")]
        [InlineData("ks", "<Verze>9.0.0.0</Verze>", "Je k dispozici nová verze programu (9.0.0.0). Nainstalujte ji prosím.")]
        [InlineData("", "<Program>Jiny</Program>", "Služba nezná verzi programu CyteNor.")]
        public void S1_ServiceExpectsAnotherProgram_MessageAndTheScreenCloses(string szDruh, string szData, string szZprava)
        {
            Ridic r = new Ridic(szDruh).Uprav(szData.StartsWith("<V") ? "<Verze>1.0.0.0</Verze>" : "<Program>CyteNor</Program>", szData)
                                       .Spust(x => x.Odpovez());
            Assert.False(r.Vynuceno);
            // Exactly one message is expected.
            Assert.Equal(new[] { szZprava }, r.Zpravy);
        }

        [Fact]
        public void S1_ProgramNewerThanTheServiceExpects_Opens()
        {
            string szPozice = null;
            Ridic r = new Ridic("").Uprav("<Verze>1.0.0.0</Verze>", "<Verze>0.9.0.0</Verze>").Spust(x => szPozice = Ridic.Text("txtPozice"));
            Assert.Empty(r.Zpravy);
            Assert.Equal("A-01-01", szPozice);
        }

        [Fact]
        public void CisChyba_UnknownCode_GivesItsNumber()
        {
            // For code 12, the expected text is "Chyba č. 12".
            Assert.Equal("Chyba č. 12", new CisChyba().GetErrText(12));
        }
    }
}
