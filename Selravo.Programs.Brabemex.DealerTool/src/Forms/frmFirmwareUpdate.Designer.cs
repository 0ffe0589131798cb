namespace Selravo.Programs.Brabemex.DealerTool.Forms
{
    partial class frmFirmwareUpdate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox picLoadingSpinner;
        private System.Windows.Forms.Label lblStatusText;
        private System.Windows.Forms.ProgressBar prgLoadingStatusBar;
        private System.Windows.Forms.Button btnBrowseFile;
        private System.Windows.Forms.OpenFileDialog selectFileDialog;

        private System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        private System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFirmwareUpdate));
            this.picLoadingSpinner = new System.Windows.Forms.PictureBox();
            this.lblStatusText = new System.Windows.Forms.Label();
            this.prgLoadingStatusBar = new System.Windows.Forms.ProgressBar();
            this.btnBrowseFile = new System.Windows.Forms.Button();
            this.selectFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // picLoadingSpinner
            // 
            this.picLoadingSpinner.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picLoadingSpinner.Image = global::Selravo.Programs.Brabemex.DealerTool.Properties.Resources.loading_spinner;
            this.picLoadingSpinner.Location = new System.Drawing.Point(9, 39);
            this.picLoadingSpinner.Margin = new System.Windows.Forms.Padding(4);
            this.picLoadingSpinner.Name = "picLoadingSpinner";
            this.picLoadingSpinner.Size = new System.Drawing.Size(32, 32);
            this.picLoadingSpinner.TabIndex = 0;
            this.picLoadingSpinner.TabStop = false;
            this.picLoadingSpinner.Visible = false;
            // 
            // lblStatusText
            // 
            this.lblStatusText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatusText.Location = new System.Drawing.Point(45, 23);
            this.lblStatusText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatusText.Name = "lblStatusText";
            this.lblStatusText.Size = new System.Drawing.Size(371, 15);
            this.lblStatusText.TabIndex = 1;
            this.lblStatusText.Text = "Select File to start transfer";
            // 
            // prgLoadingStatusBar
            // 
            this.prgLoadingStatusBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.prgLoadingStatusBar.Location = new System.Drawing.Point(48, 41);
            this.prgLoadingStatusBar.Name = "prgLoadingStatusBar";
            this.prgLoadingStatusBar.Size = new System.Drawing.Size(373, 28);
            this.prgLoadingStatusBar.TabIndex = 2;
            // 
            // btnBrowseFile
            // 
            this.btnBrowseFile.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnBrowseFile.BackColor = System.Drawing.Color.Gainsboro;
            this.btnBrowseFile.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.btnBrowseFile.FlatAppearance.BorderSize = 0;
            this.btnBrowseFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseFile.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseFile.Location = new System.Drawing.Point(428, 41);
            this.btnBrowseFile.Name = "btnBrowseFile";
            this.btnBrowseFile.Size = new System.Drawing.Size(108, 28);
            this.btnBrowseFile.TabIndex = 5;
            this.btnBrowseFile.Text = "Browse...";
            this.btnBrowseFile.UseVisualStyleBackColor = false;
            this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
            // 
            // selectFileDialog
            // 
            this.selectFileDialog.FileName = "openFileDialog1";
            // 
            // frmFirmwareUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(544, 111);
            this.Controls.Add(this.btnBrowseFile);
            this.Controls.Add(this.prgLoadingStatusBar);
            this.Controls.Add(this.lblStatusText);
            this.Controls.Add(this.picLoadingSpinner);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 150);
            this.Name = "frmFirmwareUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Firmware Update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFirmwareUpdate_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.picLoadingSpinner)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
