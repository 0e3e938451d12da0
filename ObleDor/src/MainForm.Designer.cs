namespace ObleDor
{
	partial class MainForm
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
			this.mapSourceLabel = new System.Windows.Forms.Label();
			this.mapSourceTextBox = new System.Windows.Forms.TextBox();
			this.projectionLabel = new System.Windows.Forms.Label();
			this.projectionTextBox = new System.Windows.Forms.TextBox();
			this.idColumnLabel = new System.Windows.Forms.Label();
			this.idColumnTextBox = new System.Windows.Forms.TextBox();
			this.pointsLabel = new System.Windows.Forms.Label();
			this.pointsTextBox = new System.Windows.Forms.TextBox();
			this.toolTipFormatLabel = new System.Windows.Forms.Label();
			this.toolTipFormatTextBox = new System.Windows.Forms.TextBox();
			this.createSampleButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mapSourceLabel
			// 
			this.mapSourceLabel.AutoSize = true;
			this.mapSourceLabel.Location = new System.Drawing.Point(12, 15);
			this.mapSourceLabel.Name = "mapSourceLabel";
			this.mapSourceLabel.Text = "Map source:";
			// 
			// mapSourceTextBox
			// 
			this.mapSourceTextBox.Location = new System.Drawing.Point(120, 12);
			this.mapSourceTextBox.Name = "mapSourceTextBox";
			this.mapSourceTextBox.Size = new System.Drawing.Size(300, 20);
			this.mapSourceTextBox.TabIndex = 0;
			// 
			// projectionLabel
			// 
			this.projectionLabel.AutoSize = true;
			this.projectionLabel.Location = new System.Drawing.Point(12, 44);
			this.projectionLabel.Name = "projectionLabel";
			this.projectionLabel.Text = "Projection:";
			// 
			// projectionTextBox
			// 
			this.projectionTextBox.Location = new System.Drawing.Point(120, 41);
			this.projectionTextBox.Name = "projectionTextBox";
			this.projectionTextBox.Size = new System.Drawing.Size(300, 20);
			this.projectionTextBox.TabIndex = 1;
			// 
			// idColumnLabel
			// 
			this.idColumnLabel.AutoSize = true;
			this.idColumnLabel.Location = new System.Drawing.Point(12, 73);
			this.idColumnLabel.Name = "idColumnLabel";
			this.idColumnLabel.Text = "ID column:";
			// 
			// idColumnTextBox
			// 
			this.idColumnTextBox.Location = new System.Drawing.Point(120, 70);
			this.idColumnTextBox.Name = "idColumnTextBox";
			this.idColumnTextBox.Size = new System.Drawing.Size(300, 20);
			this.idColumnTextBox.TabIndex = 2;
			// 
			// pointsLabel
			// 
			this.pointsLabel.AutoSize = true;
			this.pointsLabel.Location = new System.Drawing.Point(12, 102);
			this.pointsLabel.Name = "pointsLabel";
			this.pointsLabel.Text = "Points:";
			// 
			// pointsTextBox
			// 
			this.pointsTextBox.Location = new System.Drawing.Point(120, 99);
			this.pointsTextBox.Name = "pointsTextBox";
			this.pointsTextBox.Size = new System.Drawing.Size(300, 20);
			this.pointsTextBox.TabIndex = 3;
			// 
			// toolTipFormatLabel
			// 
			this.toolTipFormatLabel.AutoSize = true;
			this.toolTipFormatLabel.Location = new System.Drawing.Point(12, 131);
			this.toolTipFormatLabel.Name = "toolTipFormatLabel";
			this.toolTipFormatLabel.Text = "Tool tip format:";
			// 
			// toolTipFormatTextBox
			// 
			this.toolTipFormatTextBox.Location = new System.Drawing.Point(120, 128);
			this.toolTipFormatTextBox.Name = "toolTipFormatTextBox";
			this.toolTipFormatTextBox.Size = new System.Drawing.Size(300, 20);
			this.toolTipFormatTextBox.TabIndex = 4;
			// 
			// createSampleButton
			// 
			this.createSampleButton.Location = new System.Drawing.Point(300, 157);
			this.createSampleButton.Name = "createSampleButton";
			this.createSampleButton.Size = new System.Drawing.Size(120, 25);
			this.createSampleButton.TabIndex = 5;
			this.createSampleButton.Text = "Create sample";
			this.createSampleButton.Click += new System.EventHandler(this.CreateSampleButton_Click);
			// 
			// MainForm
			// 
			this.AcceptButton = this.createSampleButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(432, 194);
			this.Controls.Add(this.mapSourceLabel);
			this.Controls.Add(this.mapSourceTextBox);
			this.Controls.Add(this.projectionLabel);
			this.Controls.Add(this.projectionTextBox);
			this.Controls.Add(this.idColumnLabel);
			this.Controls.Add(this.idColumnTextBox);
			this.Controls.Add(this.pointsLabel);
			this.Controls.Add(this.pointsTextBox);
			this.Controls.Add(this.toolTipFormatLabel);
			this.Controls.Add(this.toolTipFormatTextBox);
			this.Controls.Add(this.createSampleButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "ObleDor";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label mapSourceLabel;
		private System.Windows.Forms.TextBox mapSourceTextBox;
		private System.Windows.Forms.Label projectionLabel;
		private System.Windows.Forms.TextBox projectionTextBox;
		private System.Windows.Forms.Label idColumnLabel;
		private System.Windows.Forms.TextBox idColumnTextBox;
		private System.Windows.Forms.Label pointsLabel;
		private System.Windows.Forms.TextBox pointsTextBox;
		private System.Windows.Forms.Label toolTipFormatLabel;
		private System.Windows.Forms.TextBox toolTipFormatTextBox;
		private System.Windows.Forms.Button createSampleButton;
	}
}
