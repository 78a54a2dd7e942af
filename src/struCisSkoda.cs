/*
 * Mutable value type pairing an integer identifier with a text string through read/write
 * properties.
 */
using System;

namespace CyteNor
{
  public struct struCisSkoda
  {
    int    m_nIDSkoda;
    String m_szText;

    #region Konstruktor

    /// <summary>
    /// Default instances skip this constructor, leaving the ID zero and the text null.
    /// </summary>
    public struCisSkoda(int nID, String szText)
    {
      m_nIDSkoda = nID;
      m_szText = szText;      
    }

    #endregion Konstruktor

	  public int nIDSkoda
	  {
      get { return m_nIDSkoda; }
      set { m_nIDSkoda = value; }
	  }

    public String szText
    {
      get { return m_szText; }
      set { m_szText = value; }
    }
  }
}
