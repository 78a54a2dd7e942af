#pragma warning disable 1591

namespace CyteNor
{
    partial class FrmSeznamPozic
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstSeznamPozic = new System.Windows.Forms.ListView();
            this.ID = new System.Windows.Forms.ColumnHeader();
            this.Pozice = new System.Windows.Forms.ColumnHeader();
            this.btnStorno = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstSeznamPozic
            // 
            this.lstSeznamPozic.Columns.Add(this.ID);
            this.lstSeznamPozic.Columns.Add(this.Pozice);
            this.lstSeznamPozic.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstSeznamPozic.FullRowSelect = true;
            this.lstSeznamPozic.Location = new System.Drawing.Point(0, 0);
            this.lstSeznamPozic.Name = "lstSeznamPozic";
            this.lstSeznamPozic.Size = new System.Drawing.Size(234, 191);
            this.lstSeznamPozic.TabIndex = 11;
            this.lstSeznamPozic.View = System.Windows.Forms.View.Details;
            // 
            // ID
            // 
            this.ID.Text = "ID";
            this.ID.Width = 0;
            // 
            // Pozice
            // 
            this.Pozice.Text = "Pozice";
            this.Pozice.Width = 230;
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(141, 212);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(90, 50);
            this.btnStorno.TabIndex = 10;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(3, 212);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 50);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FrmSeznamPozic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.lstSeznamPozic);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.btnOK);
            this.Name = "FrmSeznamPozic";
            this.Text = "Pozice";
            this.Load += new System.EventHandler(this.FrmSeznamPozic_Load);
            this.ResumeLayout(false);

        }

        #endregion
    
    }
}

#pragma warning restore 1591
