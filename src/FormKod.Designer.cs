#pragma warning disable 1591

namespace CyteNor
{
    partial class FormKod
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
            this.txtKod = new System.Windows.Forms.TextBox();
            this.butStorno = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtKod
            // 
            this.txtKod.Location = new System.Drawing.Point(20, 28);
            this.txtKod.Name = "txtKod";
            this.txtKod.Size = new System.Drawing.Size(212, 23);
            this.txtKod.TabIndex = 2;
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(132, 200);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(96, 44);
            this.butStorno.TabIndex = 0;
            this.butStorno.Text = "&0 Přerušit";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(12, 200);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(96, 44);
            this.butOK.TabIndex = 1;
            this.butOK.Text = "&1 Uložit";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // FormKod
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(236, 262);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.txtKod);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FormKod";
            this.Text = "Kód";
            this.Load += new System.EventHandler(this.FormKod_Load);
            this.Closed += new System.EventHandler(this.FormKod_Closed);
            this.ResumeLayout(false);
        }
    
        #endregion
    }
}

#pragma warning restore 1591
