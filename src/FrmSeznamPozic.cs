/*
 * Pick list that fills a ListView from the first table of SeznamPozicDs and returns the chosen row
 * through PoziceId and NazevPozice. The caller sets SeznamPozicDs before showing the form; if it
 * is null, Load leaves the list empty. Each row's first column is converted to an int and kept in
 * _lstPozice at the same index as its list item, so OK can map the selected index back to an id.
 * The second column supplies the returned name.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;
using System.Data;

namespace CyteNor
{
	/// <summary>
	/// Summary description for frmSeznamPozic.
	/// </summary>
	public partial class FrmSeznamPozic : System.Windows.Forms.Form
	{
		#region Deklarace proměnných a komponentů formuláře
		private System.Windows.Forms.ListView lstSeznamPozic;
		private System.Windows.Forms.ColumnHeader ID;
        private System.Windows.Forms.ColumnHeader Pozice;

		#endregion
		#region Designer
		private System.Windows.Forms.Button btnStorno;
		private System.Windows.Forms.Button btnOK;

		#endregion

		#region Proměnné
		private System.Data.DataSet m_dsSeznamPozic;
		private int m_nPoziceId;
		private string m_szNazevPozice;

		public System.Data.DataSet SeznamPozicDs
		{
			get{return m_dsSeznamPozic;}
			set{m_dsSeznamPozic = value;}
		}

		public int PoziceId
		{
			get{return m_nPoziceId;}
			set{m_nPoziceId = value;}
		}

		public string NazevPozice
		{
			get{return m_szNazevPozice;}
			set{m_szNazevPozice = value;}
		}

		/// <summary>
		/// Parallel to the list items: index i here holds the id of list item i. ReadPozice clears
		/// both together.
		/// </summary>
		private ArrayList _lstPozice = new ArrayList ();
		#endregion

		public FrmSeznamPozic()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Událost - Předpočtení formuláře, zobrazení jednotlivých seznamů
		private void FrmSeznamPozic_Load(object sender, System.EventArgs e)
		{
			//výpočet velikosti okna
			NastavVelikostFormulare();
			//načtení dat pro zobrazení v seznamu
			if (SeznamPozicDs != null)
				ReadPozice();
		}
		private void NastavVelikostFormulare()
		{
			FullScreen.StartFullScreen(this);
            Size sizeForm = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = sizeForm;
		}

		/// <summary>
		/// Returns true after filling the list, even with no tables or rows. Returns false if a row
		/// throws, for example when its first column cannot be converted to int; rows added before
		/// that row stay in the list.
		/// </summary>
		private bool ReadPozice()
		{
			try
			{
                this.lstSeznamPozic.Items.Clear();
				this._lstPozice.Clear();
				Cursor.Current = Cursors.WaitCursor;
				if (SeznamPozicDs.Tables.Count != 0)
				{
					System.Data.DataTable tabPozice = SeznamPozicDs.Tables[0];
					foreach(System.Data.DataRow rowPozice in tabPozice.Rows)
					{
						int nPocetSlupcu = rowPozice.ItemArray.Length;
						ListViewItem lvitem = new ListViewItem();
						for (int i=0; i < nPocetSlupcu; i++) 
						{
							object o = rowPozice[i];
							if (i == 0)
							{
								// Column 0 becomes both the int id and the visible text, although
								// its header width is 0.
								_lstPozice.Add(System.Convert.ToInt32(o));
								lvitem.Text=o.ToString();
							}
							else
							{
								if (o != null)
									lvitem.SubItems.Add(o.ToString());
								else
									lvitem.SubItems.Add("");
							}
						}
						lstSeznamPozic.Items.Add(lvitem);
					}
					// Preselects the first row so OK works without tapping a row.
					if (lstSeznamPozic.Items.Count > 0)
					{
						lstSeznamPozic.Focus();
                        lstSeznamPozic.Items[0].Selected = true;
                        lstSeznamPozic.Items[0].Focused = true;
					}
					
				}
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Chybný parametr. " + exc.Message,"!!! Chyba !!!");
			}
			Cursor.Current = Cursors.Default;
			return false;
		}
		#endregion

		#region Událost - Potvrzení, Storno

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Only the first selected index is used; break stops the loop after it. The name comes
			// from SubItems[1], which is the row's second column.
			ListView.SelectedIndexCollection lvSelected = lstSeznamPozic.SelectedIndices;
			foreach (int nIndex in lvSelected)
			{
				this.PoziceId = (int)this._lstPozice[nIndex];				
				this.NazevPozice = lstSeznamPozic.Items[nIndex].SubItems[1].Text;
				break;
			}
			// With no selection the loop does nothing, and this check sees whatever PoziceId
			// already holds. An id of 0 never closes the dialog.
			if (this.PoziceId != 0)
			{
				this.DialogResult = DialogResult.OK;
			}
		}
		private void btnStorno_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modally shown form closes it.
			this.DialogResult = DialogResult.Cancel;
		}

		#endregion Události
	}
}
