/*
 * An about and calculation-options dialog for the Excel add-in that is built once and reused
 * through the static mSingleton. On the first call, ShowDialogExcel loads the configuration, runs
 * the license gate, creates the form and fills in the version label. On every call it refreshes
 * the licensee text and the controls from the current settings, then shows the form modally. If
 * the user presses OK, it applies only the settings that differ, under the settings lock. It then
 * saves the configuration and asks Excel for a full recalculation, but only when something
 * changed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TALibProExcel
{
	internal class TALibForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Button TALibCancelButton;
		private System.Windows.Forms.Button TALibOKButton;
		private System.Windows.Forms.PictureBox AboutLogo;
		private System.Windows.Forms.Label VersionLabel;
		private System.Windows.Forms.Label RegisteredToLabel;
		private System.Windows.Forms.GroupBox UnstableGroupBox;
		private System.Windows.Forms.RadioButton UnstablePeriodFixed;
		private System.Windows.Forms.RadioButton UnstablePeriodDisabled;
		private System.Windows.Forms.ComboBox CalculationOrderComboBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown UnstablePeriodFixedValue;
		private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer1;
		private Microsoft.VisualBasic.PowerPacks.RectangleShape rectangleShape1;
		private Microsoft.VisualBasic.PowerPacks.RectangleShape rectangleShape2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label RegsiterToSecondLine;

		/// <summary>
		/// Kept across calls so the one-time setup and the version lookup run only on the first
		/// call.
		/// </summary>
		private static TALibForm mSingleton;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ( components != null )
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TALibForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.RegsiterToSecondLine = new System.Windows.Forms.Label();
			this.RegisteredToLabel = new System.Windows.Forms.Label();
			this.VersionLabel = new System.Windows.Forms.Label();
			this.AboutLogo = new System.Windows.Forms.PictureBox();
			this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
			this.rectangleShape2 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
			this.rectangleShape1 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.UnstableGroupBox = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.UnstablePeriodFixedValue = new System.Windows.Forms.NumericUpDown();
			this.UnstablePeriodFixed = new System.Windows.Forms.RadioButton();
			this.UnstablePeriodDisabled = new System.Windows.Forms.RadioButton();
			this.CalculationOrderComboBox = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.TALibCancelButton = new System.Windows.Forms.Button();
			this.TALibOKButton = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.AboutLogo)).BeginInit();
			this.tabPage2.SuspendLayout();
			this.UnstableGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.UnstablePeriodFixedValue)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(284, 244);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.RegsiterToSecondLine);
			this.tabPage1.Controls.Add(this.RegisteredToLabel);
			this.tabPage1.Controls.Add(this.VersionLabel);
			this.tabPage1.Controls.Add(this.AboutLogo);
			this.tabPage1.Controls.Add(this.shapeContainer1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(276, 218);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "About";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// RegsiterToSecondLine
			// 
			this.RegsiterToSecondLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.RegsiterToSecondLine.Location = new System.Drawing.Point(3, 167);
			this.RegsiterToSecondLine.Name = "RegsiterToSecondLine";
			this.RegsiterToSecondLine.Size = new System.Drawing.Size(270, 13);
			this.RegsiterToSecondLine.TabIndex = 5;
			this.RegsiterToSecondLine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// RegisteredToLabel
			// 
			this.RegisteredToLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.RegisteredToLabel.Location = new System.Drawing.Point(3, 154);
			this.RegisteredToLabel.Name = "RegisteredToLabel";
			this.RegisteredToLabel.Size = new System.Drawing.Size(270, 13);
			this.RegisteredToLabel.TabIndex = 3;
			this.RegisteredToLabel.Text = "** Unlicensed **";
			this.RegisteredToLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// VersionLabel
			// 
			this.VersionLabel.AutoSize = true;
			this.VersionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.VersionLabel.Location = new System.Drawing.Point(117, 38);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new System.Drawing.Size(49, 13);
			this.VersionLabel.TabIndex = 1;
			this.VersionLabel.Text = "Version";
			// 
			// AboutLogo
			// 
			this.AboutLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.AboutLogo.Image = global::TALibProExcel.Properties.Resources.AboutLogo;
			this.AboutLogo.InitialImage = null;
			this.AboutLogo.Location = new System.Drawing.Point(25, 54);
			this.AboutLogo.Name = "AboutLogo";
			this.AboutLogo.Size = new System.Drawing.Size(243, 97);
			this.AboutLogo.TabIndex = 0;
			this.AboutLogo.TabStop = false;
			// 
			// shapeContainer1
			// 
			this.shapeContainer1.Location = new System.Drawing.Point(3, 3);
			this.shapeContainer1.Margin = new System.Windows.Forms.Padding(0);
			this.shapeContainer1.Name = "shapeContainer1";
			this.shapeContainer1.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.rectangleShape2,
            this.rectangleShape1});
			this.shapeContainer1.Size = new System.Drawing.Size(270, 212);
			this.shapeContainer1.TabIndex = 4;
			this.shapeContainer1.TabStop = false;
			// 
			// rectangleShape2
			// 
			this.rectangleShape2.BorderStyle = System.Drawing.Drawing2D.DashStyle.Custom;
			this.rectangleShape2.FillColor = System.Drawing.Color.Orange;
			this.rectangleShape2.FillGradientColor = System.Drawing.SystemColors.Control;
			this.rectangleShape2.FillGradientStyle = Microsoft.VisualBasic.PowerPacks.FillGradientStyle.Vertical;
			this.rectangleShape2.FillStyle = Microsoft.VisualBasic.PowerPacks.FillStyle.Solid;
			this.rectangleShape2.Location = new System.Drawing.Point(-3, -6);
			this.rectangleShape2.Name = "rectangleShape2";
			this.rectangleShape2.Size = new System.Drawing.Size(277, 41);
			// 
			// rectangleShape1
			// 
			this.rectangleShape1.BorderStyle = System.Drawing.Drawing2D.DashStyle.Custom;
			this.rectangleShape1.FillColor = System.Drawing.SystemColors.Control;
			this.rectangleShape1.FillGradientColor = System.Drawing.Color.Orange;
			this.rectangleShape1.FillGradientStyle = Microsoft.VisualBasic.PowerPacks.FillGradientStyle.Vertical;
			this.rectangleShape1.FillStyle = Microsoft.VisualBasic.PowerPacks.FillStyle.Solid;
			this.rectangleShape1.Location = new System.Drawing.Point(-4, 174);
			this.rectangleShape1.Name = "rectangleShape1";
			this.rectangleShape1.Size = new System.Drawing.Size(277, 41);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.UnstableGroupBox);
			this.tabPage2.Controls.Add(this.CalculationOrderComboBox);
			this.tabPage2.Controls.Add(this.label4);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(276, 218);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Calculation Options";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// UnstableGroupBox
			// 
			this.UnstableGroupBox.Controls.Add(this.label1);
			this.UnstableGroupBox.Controls.Add(this.UnstablePeriodFixedValue);
			this.UnstableGroupBox.Controls.Add(this.UnstablePeriodFixed);
			this.UnstableGroupBox.Controls.Add(this.UnstablePeriodDisabled);
			this.UnstableGroupBox.Location = new System.Drawing.Point(11, 87);
			this.UnstableGroupBox.Name = "UnstableGroupBox";
			this.UnstableGroupBox.Size = new System.Drawing.Size(257, 74);
			this.UnstableGroupBox.TabIndex = 2;
			this.UnstableGroupBox.TabStop = false;
			this.UnstableGroupBox.Text = "Unstable Period Minimization";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(149, 45);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(49, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "elements";
			// 
			// UnstablePeriodFixedValue
			// 
			this.UnstablePeriodFixedValue.Location = new System.Drawing.Point(91, 43);
			this.UnstablePeriodFixedValue.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.UnstablePeriodFixedValue.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.UnstablePeriodFixedValue.Name = "UnstablePeriodFixedValue";
			this.UnstablePeriodFixedValue.Size = new System.Drawing.Size(53, 20);
			this.UnstablePeriodFixedValue.TabIndex = 4;
			this.UnstablePeriodFixedValue.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// UnstablePeriodFixed
			// 
			this.UnstablePeriodFixed.AutoSize = true;
			this.UnstablePeriodFixed.Location = new System.Drawing.Point(32, 43);
			this.UnstablePeriodFixed.Name = "UnstablePeriodFixed";
			this.UnstablePeriodFixed.Size = new System.Drawing.Size(62, 17);
			this.UnstablePeriodFixed.TabIndex = 3;
			this.UnstablePeriodFixed.Text = "Fixed to";
			this.UnstablePeriodFixed.UseVisualStyleBackColor = true;
			this.UnstablePeriodFixed.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
			// 
			// UnstablePeriodDisabled
			// 
			this.UnstablePeriodDisabled.AutoSize = true;
			this.UnstablePeriodDisabled.Checked = true;
			this.UnstablePeriodDisabled.Location = new System.Drawing.Point(32, 20);
			this.UnstablePeriodDisabled.Name = "UnstablePeriodDisabled";
			this.UnstablePeriodDisabled.Size = new System.Drawing.Size(66, 17);
			this.UnstablePeriodDisabled.TabIndex = 2;
			this.UnstablePeriodDisabled.TabStop = true;
			this.UnstablePeriodDisabled.Text = "Disabled";
			this.UnstablePeriodDisabled.UseVisualStyleBackColor = true;
			// 
			// CalculationOrderComboBox
			// 
			this.CalculationOrderComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CalculationOrderComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CalculationOrderComboBox.FormattingEnabled = true;
			this.CalculationOrderComboBox.Items.AddRange(new object[] {
            "Top to Bottom",
            "Bottom to Top"});
			this.CalculationOrderComboBox.Location = new System.Drawing.Point(124, 23);
			this.CalculationOrderComboBox.Name = "CalculationOrderComboBox";
			this.CalculationOrderComboBox.Size = new System.Drawing.Size(144, 21);
			this.CalculationOrderComboBox.TabIndex = 1;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 26);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(108, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Cell Calculation Order";
			// 
			// TALibCancelButton
			// 
			this.TALibCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.TALibCancelButton.Location = new System.Drawing.Point(205, 250);
			this.TALibCancelButton.Name = "TALibCancelButton";
			this.TALibCancelButton.Size = new System.Drawing.Size(75, 23);
			this.TALibCancelButton.TabIndex = 6;
			this.TALibCancelButton.Text = "Cancel";
			this.TALibCancelButton.UseVisualStyleBackColor = true;
			// 
			// TALibOKButton
			// 
			this.TALibOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.TALibOKButton.Location = new System.Drawing.Point(124, 250);
			this.TALibOKButton.Name = "TALibOKButton";
			this.TALibOKButton.Size = new System.Drawing.Size(75, 23);
			this.TALibOKButton.TabIndex = 5;
			this.TALibOKButton.Text = "OK";
			this.TALibOKButton.UseVisualStyleBackColor = true;
			// 
			// TALibForm
			// 
			this.AcceptButton = this.TALibOKButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.TALibCancelButton;
			this.ClientSize = new System.Drawing.Size(284, 285);
			this.Controls.Add(this.TALibOKButton);
			this.Controls.Add(this.TALibCancelButton);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TALibForm";
			this.Text = "TA-Lib";
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.AboutLogo)).EndInit();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.UnstableGroupBox.ResumeLayout(false);
			this.UnstableGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.UnstablePeriodFixedValue)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		internal TALibForm()
		{
			InitializeComponent();
		}
		internal static void ShowDialogExcel()
		{
			if(mSingleton == null )
			{
				// The configuration must be loaded before the controls below read it, and
				// AllowExecution sets the LicensedTo text used later.
				XLLModule.LoadConfig();
				Registration.AllowExecution();
				mSingleton = new TALibForm();
				string versionDescription = XLLModule.XLLContainer.TA_VERSION( null );
				versionDescription = versionDescription.Trim();
				// TrimStart removes any leading characters from this set, not the whole prefix as
				// a unit, so "TA-Lib Pro 1.2" becomes "1.2".
				versionDescription = versionDescription.TrimStart( new char[]{'T','A','-','L','i','b',' ','P','r','o'} );
				mSingleton.VersionLabel.Text = "Version "+versionDescription;
			}

			string origText = Registration.LicensedTo;
			string registrationText1 = "";
			string registrationText2 = "";
			// Long licensee text is split across two labels at 43 characters. A 50-character
			// string gives 43 characters on the first line and 7 on the second, while a
			// 43-character string stays on one line.
			if( origText.Length >= 44 )
			{
				registrationText1 = origText.Substring(0,43);
				registrationText2 = origText.Substring(43,origText.Length-43);
			}
			else
			{
				registrationText1 = origText;
			}

			mSingleton.RegisteredToLabel.Text = registrationText1;
			mSingleton.RegsiterToSecondLine.Text = registrationText2;

			if(XLLModule.CalculationOrderTopToBottom )
			{
				mSingleton.CalculationOrderComboBox.SelectedIndex = 0;
			}
			else
			{
				mSingleton.CalculationOrderComboBox.SelectedIndex = 1;
			}
			if(TAPInternal.TAPCore.UnstablePeriod == TAPInternal.TAPCore.UnstablePeriodSetting.Disabled )
			{
				mSingleton.UnstablePeriodDisabled.Checked = true;
				mSingleton.UnstablePeriodFixed.Checked = false;
				mSingleton.UnstablePeriodFixedValue.Enabled = false;
			}
			else
			{
				mSingleton.UnstablePeriodDisabled.Checked = false;
				mSingleton.UnstablePeriodFixed.Checked = true;
				mSingleton.UnstablePeriodFixedValue.Enabled = true;
			}
			// The stored count is shown even in Disabled mode, and NumericUpDown throws if it
			// falls outside 1 to 1000.
			mSingleton.UnstablePeriodFixedValue.Value = TAPInternal.TAPCore.UnstablePeriodFixedValue;
			mSingleton.ShowDialog();
			if( mSingleton.DialogResult == DialogResult.OK )
			{
				bool changed = false;
				// The lock covers every write below. The catch releases it and rethrows so that a
				// failure does not leave it held, and the normal path releases it after the try.
				Locks.AcquireForSettingChanges();
				try
				{
					if(mSingleton.CalculationOrderComboBox.SelectedIndex == 0 )
					{
						if(!XLLModule.CalculationOrderTopToBottom)
						{
							XLLModule.CalculationOrderTopToBottom = true;
							changed = true;
						}
					}
					else
					{
						if(XLLModule.CalculationOrderTopToBottom)
						{
							XLLModule.CalculationOrderTopToBottom = false;
							changed = true;
						}
					}
					if(mSingleton.UnstablePeriodDisabled.Checked)
					{
						if(TAPInternal.TAPCore.UnstablePeriod != TAPInternal.TAPCore.UnstablePeriodSetting.Disabled )
						{
							TAPInternal.TAPCore.UnstablePeriod = TAPInternal.TAPCore.UnstablePeriodSetting.Disabled;
							changed = true;
						}
					}
					else if( mSingleton.UnstablePeriodFixed.Checked )
					{
						// Fixed mode is rewritten when either the mode or the count differs, and
						// the decimal count is truncated to int.
						if(
							(TAPInternal.TAPCore.UnstablePeriod != TAPInternal.TAPCore.UnstablePeriodSetting.Fixed)
							||(TAPInternal.TAPCore.UnstablePeriodFixedValue != (int)mSingleton.UnstablePeriodFixedValue.Value)
							)
						{
							TAPInternal.TAPCore.UnstablePeriodFixedValue = (int)mSingleton.UnstablePeriodFixedValue.Value;
							TAPInternal.TAPCore.UnstablePeriod = TAPInternal.TAPCore.UnstablePeriodSetting.Fixed;
							changed = true;
						}
					}
				}
				catch
				{
					Locks.ReleaseForSettingChanges();
					throw;
				}
				Locks.ReleaseForSettingChanges();
				if(changed)
				{
					// Only after a real change is the configuration saved and every cell
					// recalculated with the new options. The recalculation is skipped when the
					// host is not an Excel Application.
					XLLModule.SaveConfig();
					Excel.Application xlApp = AddinExpress.MSO.ADXXLLModule.CurrentInstance.HostApplication as Excel.Application;
					if( xlApp != null )
					{
						xlApp.CalculateFull();
					}
				}
			}
		}
		/// <summary>
		/// Enables the count box only while "Fixed to" is checked. Because the two radios form a
		/// group, choosing "Disabled" unchecks Fixed, which also fires this handler.
		/// </summary>
		private void radioButton3_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton button = sender as RadioButton;
			UnstablePeriodFixedValue.Enabled = button.Checked;
		}
	}
}
