namespace FixVRFilelist
{
	partial class frmMain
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.btnSelectFile = new System.Windows.Forms.Button();
			this.btnFix = new System.Windows.Forms.Button();
			this.chkSubdirectories = new System.Windows.Forms.CheckBox();
			this.txtSelectedDirectory = new System.Windows.Forms.TextBox();
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnViewLog = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.btnSelectFile.Location = new System.Drawing.Point(117, 12);
			this.btnSelectFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnSelectFile.Name = "btnSelectFile";
			this.btnSelectFile.Size = new System.Drawing.Size(87, 25);
			this.btnSelectFile.TabIndex = 0;
			this.btnSelectFile.Text = "Browse...";
			this.btnSelectFile.UseVisualStyleBackColor = true;
			this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
			// 
			// btnFix
			// 
			this.btnFix.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnFix.Enabled = false;
			this.btnFix.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnFix.Location = new System.Drawing.Point(399, 76);
			this.btnFix.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnFix.Name = "btnFix";
			this.btnFix.Size = new System.Drawing.Size(87, 32);
			this.btnFix.TabIndex = 2;
			this.btnFix.Text = "Fix!";
			this.btnFix.UseVisualStyleBackColor = true;
			this.btnFix.Click += new System.EventHandler(this.btnFix_Click);
			// 
			// chkSubdirectories
			// 
			this.chkSubdirectories.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.chkSubdirectories.Checked = true;
			this.chkSubdirectories.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSubdirectories.Location = new System.Drawing.Point(282, 44);
			this.chkSubdirectories.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.chkSubdirectories.Name = "chkSubdirectories";
			this.chkSubdirectories.Size = new System.Drawing.Size(321, 24);
			this.chkSubdirectories.TabIndex = 3;
			this.chkSubdirectories.Text = "Also fix files in subdirectories of the selected directory";
			this.chkSubdirectories.UseVisualStyleBackColor = true;
			// 
			// txtSelectedDirectory
			// 
			this.txtSelectedDirectory.Location = new System.Drawing.Point(210, 13);
			this.txtSelectedDirectory.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtSelectedDirectory.Name = "txtSelectedDirectory";
			this.txtSelectedDirectory.Size = new System.Drawing.Size(464, 23);
			this.txtSelectedDirectory.TabIndex = 5;
			this.txtSelectedDirectory.Text = "(Select a directory to fix)";
			this.txtSelectedDirectory.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSelectedDirectory.TextChanged += new System.EventHandler(this.txtSelectedDirectory_TextChanged);
			// 
			// txtOutput
			// 
			this.txtOutput.BackColor = System.Drawing.SystemColors.Window;
			this.txtOutput.Location = new System.Drawing.Point(15, 147);
			this.txtOutput.Multiline = true;
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.ReadOnly = true;
			this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtOutput.Size = new System.Drawing.Size(857, 202);
			this.txtOutput.TabIndex = 6;
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatus.AutoEllipsis = true;
			this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblStatus.Location = new System.Drawing.Point(210, 112);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(464, 32);
			this.lblStatus.TabIndex = 4;
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnViewLog
			// 
			this.btnViewLog.Location = new System.Drawing.Point(680, 112);
			this.btnViewLog.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnViewLog.Name = "btnViewLog";
			this.btnViewLog.Size = new System.Drawing.Size(87, 32);
			this.btnViewLog.TabIndex = 1;
			this.btnViewLog.Text = "View log";
			this.btnViewLog.UseVisualStyleBackColor = true;
			this.btnViewLog.Click += new System.EventHandler(this.btnViewLog_Click);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(884, 361);
			this.Controls.Add(this.txtOutput);
			this.Controls.Add(this.txtSelectedDirectory);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.chkSubdirectories);
			this.Controls.Add(this.btnFix);
			this.Controls.Add(this.btnSelectFile);
			this.Controls.Add(this.btnViewLog);
			this.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(900, 400);
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Fix Voltage Recording Filelist";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnSelectFile;
		private System.Windows.Forms.Button btnFix;
		private System.Windows.Forms.CheckBox chkSubdirectories;
		private System.Windows.Forms.TextBox txtSelectedDirectory;
		private System.Windows.Forms.TextBox txtOutput;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnViewLog;
	}
}
