using System.Windows.Forms;
using DevTerminal.Library;
using Xunit;

namespace CyteNor.Tests
{
    public class StartTests
    {
        [Theory]
        [InlineData("", "A-01-01", "Inventura palet 2026")]
        [InlineData("big", "A-01-01", "Inventura palet 2026")]
        [InlineData("ks", "K-01", "Inventura kusů 2026")]
        public void S1_StartOpensTheScreenWithItsFirstPosition(string szDruh, string szPozice, string szInventura)
        {
            string szNazev = null, szPoz = null, szInfo = null;
            Ridic r = new Ridic(szDruh).Spust(
                x => { szNazev = Ridic.Horni().GetType().Name; szPoz = Ridic.Text(szDruh == "ks" ? "tbxPozice" : "txtPozice"); szInfo = Ridic.Text("lblInfoInv"); });
            Assert.Equal(szDruh == "big" ? "FrmInventura_Big" : szDruh == "ks" ? "FrmInventuraKs" : "FrmInventura", szNazev);
            Assert.Equal(szPozice, szPoz);
            Assert.Contains(szInventura, szInfo);
        }
    }
}
