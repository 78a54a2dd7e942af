/*
 * Maps the terminal service's numeric return codes to Czech messages for the user. Codes 70
 * through 79 each have a fixed text, and any other number falls through to a generic text that
 * carries the number.
 */
namespace DevTerminal.Library
{
    /// <summary>
    /// Číselník chyb: texty pro návratové kódy terminálové služby.
    /// </summary>
    public class CisChyba
    {
        public string GetErrText(int nErrNum)
        {
            switch (nErrNum)
            {
                case 70: return "Neznámá akce.";
                case 71: return "Neznámá pozice.";
                case 72: return "Neznámá paleta nebo paleta není na pozici.";
                case 73: return "Není žádná inventura k provedení, vše je hotovo.";
                case 74: return "Počet se liší od evidovaného. Uložit přesto?";
                case 75: return "Zboží je evidováno na jiné paletě. Přesunout ho na tuto paletu?";
                case 76: return "Na inventuře už nezbývá žádná pozice, inventura bude uzavřena.";
                case 77: return "Neznámé zboží.";
                case 78: return "Načten kód jiného zboží.";
                case 79: return "Na pozici už není žádná další paleta.";
            }
            // This fallback covers every code without its own text, including zero and negative
            // codes; for example, 5 gives "Chyba č. 5".
            return "Chyba č. " + nErrNum;
        }
    }
}
