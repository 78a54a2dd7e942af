namespace CyteNor
{
  partial class FrmInventuraKs
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.lblInfoInv = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.tbxPozice = new System.Windows.Forms.TextBox();
      this.tbxPaleta = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.tbxZboziCislo = new System.Windows.Forms.TextBox();
      this.tbxZboziNazev = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.tbxPocet = new System.Windows.Forms.TextBox();
      this.tbxMJ = new System.Windows.Forms.TextBox();
      this.btnDalsiPozice = new System.Windows.Forms.Button();
      this.btnDalsiPaleta = new System.Windows.Forms.Button();
      this.btnUlozit = new System.Windows.Forms.Button();
      this.btnJinaPozice = new System.Windows.Forms.Button();
      this.btnOdstranPal = new System.Windows.Forms.Button();
      this.btnPrerusit = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(3, 89);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(53, 15);
      this.label1.Text = "Paleta";
      // 
      // lblInfoInv
      // 
      this.lblInfoInv.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblInfoInv.ForeColor = System.Drawing.Color.DarkRed;
      this.lblInfoInv.Location = new System.Drawing.Point(0, 0);
      this.lblInfoInv.Name = "lblInfoInv";
      this.lblInfoInv.Size = new System.Drawing.Size(234, 57);
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(2, 64);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(55, 22);
      this.label6.Text = "Pozice";
      // 
      // tbxPozice
      // 
      this.tbxPozice.AcceptsTab = true;
      this.tbxPozice.Location = new System.Drawing.Point(71, 61);
      this.tbxPozice.Name = "tbxPozice";
      this.tbxPozice.Size = new System.Drawing.Size(160, 23);
      this.tbxPozice.TabIndex = 9;
      this.tbxPozice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxPozice_KeyPress);
      // 
      // tbxPaleta
      // 
      this.tbxPaleta.AcceptsTab = true;
      this.tbxPaleta.Location = new System.Drawing.Point(71, 86);
      this.tbxPaleta.Name = "tbxPaleta";
      this.tbxPaleta.Size = new System.Drawing.Size(160, 23);
      this.tbxPaleta.TabIndex = 10;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(3, 114);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(66, 20);
      this.label2.Text = "Zboží";
      // 
      // tbxZboziCislo
      // 
      this.tbxZboziCislo.Location = new System.Drawing.Point(71, 111);
      this.tbxZboziCislo.Name = "tbxZboziCislo";
      this.tbxZboziCislo.Size = new System.Drawing.Size(160, 23);
      this.tbxZboziCislo.TabIndex = 12;
      this.tbxZboziCislo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxZboziCislo_KeyPress);
      // 
      // tbxZboziNazev
      // 
      this.tbxZboziNazev.Location = new System.Drawing.Point(71, 136);
      this.tbxZboziNazev.Name = "tbxZboziNazev";
      this.tbxZboziNazev.ReadOnly = true;
      this.tbxZboziNazev.Size = new System.Drawing.Size(160, 23);
      this.tbxZboziNazev.TabIndex = 13;
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(3, 162);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(54, 20);
      this.label3.Text = "Počet";
      // 
      // tbxPocet
      // 
      this.tbxPocet.Location = new System.Drawing.Point(71, 161);
      this.tbxPocet.Name = "tbxPocet";
      this.tbxPocet.ReadOnly = true;
      this.tbxPocet.Size = new System.Drawing.Size(96, 23);
      this.tbxPocet.TabIndex = 15;
      // 
      // tbxMJ
      // 
      this.tbxMJ.Location = new System.Drawing.Point(173, 161);
      this.tbxMJ.Name = "tbxMJ";
      this.tbxMJ.ReadOnly = true;
      this.tbxMJ.Size = new System.Drawing.Size(58, 23);
      this.tbxMJ.TabIndex = 16;
      // 
      // btnDalsiPozice
      // 
      this.btnDalsiPozice.Location = new System.Drawing.Point(2, 188);
      this.btnDalsiPozice.Name = "btnDalsiPozice";
      this.btnDalsiPozice.Size = new System.Drawing.Size(74, 32);
      this.btnDalsiPozice.TabIndex = 17;
      this.btnDalsiPozice.Text = "D. pozice";
      this.btnDalsiPozice.Click += new System.EventHandler(this.btnDalsiPozice_Click);
      // 
      // btnDalsiPaleta
      // 
      this.btnDalsiPaleta.Location = new System.Drawing.Point(80, 188);
      this.btnDalsiPaleta.Name = "btnDalsiPaleta";
      this.btnDalsiPaleta.Size = new System.Drawing.Size(73, 32);
      this.btnDalsiPaleta.TabIndex = 18;
      this.btnDalsiPaleta.Text = "D. paleta";
      this.btnDalsiPaleta.Click += new System.EventHandler(this.btnDalsiPaleta_Click);
      // 
      // btnUlozit
      // 
      this.btnUlozit.Location = new System.Drawing.Point(158, 188);
      this.btnUlozit.Name = "btnUlozit";
      this.btnUlozit.Size = new System.Drawing.Size(73, 32);
      this.btnUlozit.TabIndex = 19;
      this.btnUlozit.Text = "Uložit";
      this.btnUlozit.Visible = false;
      this.btnUlozit.Click += new System.EventHandler(this.btnUlozit_Click);
      // 
      // btnJinaPozice
      // 
      this.btnJinaPozice.Location = new System.Drawing.Point(3, 226);
      this.btnJinaPozice.Name = "btnJinaPozice";
      this.btnJinaPozice.Size = new System.Drawing.Size(73, 30);
      this.btnJinaPozice.TabIndex = 20;
      this.btnJinaPozice.Text = "Jiná pozice";
      this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
      // 
      // btnOdstranPal
      // 
      this.btnOdstranPal.Location = new System.Drawing.Point(80, 226);
      this.btnOdstranPal.Name = "btnOdstranPal";
      this.btnOdstranPal.Size = new System.Drawing.Size(73, 30);
      this.btnOdstranPal.TabIndex = 21;
      this.btnOdstranPal.Text = "Odstraň p.";
      this.btnOdstranPal.Click += new System.EventHandler(this.btnOdstranPal_Click);
      // 
      // btnPrerusit
      // 
      this.btnPrerusit.Location = new System.Drawing.Point(158, 226);
      this.btnPrerusit.Name = "btnPrerusit";
      this.btnPrerusit.Size = new System.Drawing.Size(73, 30);
      this.btnPrerusit.TabIndex = 22;
      this.btnPrerusit.Text = "Přerušit";
      this.btnPrerusit.Click += new System.EventHandler(this.btnPrerusit_Click);
      // 
      // FrmInventuraKs
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(234, 263);
      this.ControlBox = false;
      this.Controls.Add(this.btnPrerusit);
      this.Controls.Add(this.btnOdstranPal);
      this.Controls.Add(this.btnJinaPozice);
      this.Controls.Add(this.btnUlozit);
      this.Controls.Add(this.btnDalsiPaleta);
      this.Controls.Add(this.btnDalsiPozice);
      this.Controls.Add(this.tbxMJ);
      this.Controls.Add(this.tbxPocet);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.tbxZboziNazev);
      this.Controls.Add(this.tbxZboziCislo);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lblInfoInv);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.tbxPozice);
      this.Controls.Add(this.tbxPaleta);
      this.Name = "FrmInventuraKs";
      this.Text = "Inventura kusů";
      this.Load += new System.EventHandler(this.FrmInventuraKs_Load);
      this.Closed += new System.EventHandler(this.FrmInventuraKs_Closed);
      this.ResumeLayout(false);

    }

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblInfoInv;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox tbxPozice;
    private System.Windows.Forms.TextBox tbxPaleta;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbxZboziCislo;
    private System.Windows.Forms.TextBox tbxZboziNazev;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbxPocet;
    private System.Windows.Forms.TextBox tbxMJ;
    private System.Windows.Forms.Button btnDalsiPozice;
    private System.Windows.Forms.Button btnDalsiPaleta;
    private System.Windows.Forms.Button btnUlozit;
    private System.Windows.Forms.Button btnJinaPozice;
    private System.Windows.Forms.Button btnOdstranPal;
    private System.Windows.Forms.Button btnPrerusit;
  }
}
