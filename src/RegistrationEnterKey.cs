/*
 * A modal form where the user pastes a license key. The OK-labelled button trims the text and
 * checks it with TAPCore.LicenseState. It closes the form only on a negative (licensed) result;
 * otherwise it shows an error and stays open. The key is not stored here, and LicenseKey gives the
 * caller the untrimmed text.
 */
using System;
using System.Windows.Forms;

namespace TALibProExcel
{
	public class RegistrationEnterKey : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label _msgLabel;
		private System.Windows.Forms.TextBox _keyText;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.Button button1;

		public RegistrationEnterKey()
		{
			InitializeComponent();
		}

		public string LicenseKey
		{
			get
			{
				return _keyText.Text;
			}
			set
			{
				_keyText.Text = value;
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			string licenseKey = LicenseKey;
			licenseKey = licenseKey.Trim();
			licenseKey = licenseKey.Trim(new char[]{' ','\n','\r','\t'});
			// A negative result means a valid license, the same rule Registration applies.
			int res = TAPInternal.TAPCore.LicenseState(licenseKey);
			if( res < 0 )
			{
				Close();
			}
			else
			{
				MessageBox.Show( "Invalid Name or License\n", "Registration Error", MessageBoxButtons.OK, MessageBoxIcon.Stop );
			}
		}

		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			// Closes without validating or changing the entered key.
			Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationEnterKey));
			this._msgLabel = new System.Windows.Forms.Label();
			this._keyText = new System.Windows.Forms.TextBox();
			this._okButton = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _msgLabel
			// 
			this._msgLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._msgLabel.Location = new System.Drawing.Point(12, 11);
			this._msgLabel.Name = "_msgLabel";
			this._msgLabel.Size = new System.Drawing.Size(559, 22);
			this._msgLabel.TabIndex = 2;
			this._msgLabel.Text = "Enter the license key (Cut and paste the exact information provided in the e-mail" +
				" after the purchase):";
			// 
			// _keyText
			// 
			this._keyText.Location = new System.Drawing.Point(15, 43);
			this._keyText.Multiline = true;
			this._keyText.Name = "_keyText";
			this._keyText.Size = new System.Drawing.Size(556, 72);
			this._keyText.TabIndex = 2;
			// 
			// _okButton
			// 
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._okButton.Location = new System.Drawing.Point(491, 140);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(80, 24);
			this._okButton.TabIndex = 4;
			this._okButton.Text = "Cancel";
			this._okButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// button1
			// 
			this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.button1.Location = new System.Drawing.Point(386, 140);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(80, 24);
			this.button1.TabIndex = 3;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// RegistrationEnterKey
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(583, 176);
			this.Controls.Add(this.button1);
			this.Controls.Add(this._keyText);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._msgLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "RegistrationEnterKey";
			this.Text = "TA-Lib Pro Excel Registration";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
