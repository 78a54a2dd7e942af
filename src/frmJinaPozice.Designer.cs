#pragma warning disable 1591

namespace CyteNor
{
    partial class frmJinaPozice
    {
        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.txtBox = new System.Windows.Forms.TextBox();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.txtSarze = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.butZbozi = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.Text = "Pozice";
            // 
            // txtPozice
            // 
            this.txtPozice.Location = new System.Drawing.Point(71, 8);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.Size = new System.Drawing.Size(160, 23);
            this.txtPozice.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.Text = "Paleta";
            // 
            // txtBox
            // 
            this.txtBox.Location = new System.Drawing.Point(71, 36);
            this.txtBox.Name = "txtBox";
            this.txtBox.Size = new System.Drawing.Size(160, 23);
            this.txtBox.TabIndex = 1;
            // 
            // butZbozi
            // 
            this.butZbozi.Location = new System.Drawing.Point(2, 63);
            this.butZbozi.Name = "butZbozi";
            this.butZbozi.Size = new System.Drawing.Size(66, 26);
            this.butZbozi.TabIndex = 2;
            this.butZbozi.Text = "&2 Zboží";
            this.butZbozi.Click += new System.EventHandler(this.butZbozi_Click);
            // 
            // txtZbozi
            // 
            this.txtZbozi.Location = new System.Drawing.Point(71, 64);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(160, 23);
            this.txtZbozi.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 95);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 20);
            this.label4.Text = "Počet";
            // 
            // txtPocet
            // 
            this.txtPocet.Location = new System.Drawing.Point(71, 92);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(160, 23);
            this.txtPocet.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 20);
            this.label5.Text = "Šarže";
            // 
            // txtSarze
            // 
            this.txtSarze.Location = new System.Drawing.Point(71, 120);
            this.txtSarze.Name = "txtSarze";
            this.txtSarze.Size = new System.Drawing.Size(160, 23);
            this.txtSarze.TabIndex = 5;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(12, 200);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(96, 44);
            this.butOK.TabIndex = 6;
            this.butOK.Text = "&1 OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(132, 200);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(96, 44);
            this.butStorno.TabIndex = 7;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // frmJinaPozice
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(236, 262);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butZbozi);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSarze);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtBox);
            this.Controls.Add(this.txtPozice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmJinaPozice";
            this.Text = "Nález palety";
            this.Load += new System.EventHandler(this.frmJinaPozice_Load);
            this.Closed += new System.EventHandler(this.frmJinaPozice_Closed);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox txtPozice;
        private System.Windows.Forms.TextBox txtBox;
        private System.Windows.Forms.TextBox txtZbozi;
        private System.Windows.Forms.TextBox txtPocet;
        private System.Windows.Forms.TextBox txtSarze;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button butZbozi;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butStorno;
    }
}

#pragma warning restore 1591
