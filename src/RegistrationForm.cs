/*
 * Shows a fixed-size dialog holding a message and two buttons. The key button opens a
 * RegistrationEnterKey dialog, and SaveLicenseKey trims the entered key, checks it with
 * TAPCore.LicenseState and, when that returns a negative value, stores it through
 * RegistrationSettings and closes the prompt. Close is both the accept and the cancel button.
 */
using System;
using System.Windows.Forms;

namespace TALibProExcel
{
	/// <summary>
	/// The licence prompt: shows the message of Registration and lets a key be entered.
	/// </summary>
	internal class RegistrationForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label _msgLabel;
		private System.Windows.Forms.Button _enterKeyButton;
		private System.Windows.Forms.Button _closeButton;

		public RegistrationForm(string message, int state)
		{
			InitializeComponent();
			_msgLabel.Text = message;
		}

		/// <summary>
		/// Saves the key for the next licence check when the core accepts it (a negative state).
		/// </summary>
		internal static bool SaveLicenseKey(string licenseKey)
		{
			licenseKey = licenseKey.Trim();
			// A zero or positive state rejects the key, so nothing is stored and the caller keeps
			// its prompt open.
			if( TAPInternal.TAPCore.LicenseState(licenseKey) >= 0 )
			{
				return false;
			}
			RegistrationSettings settings = new RegistrationSettings();
			settings.LicenseKey = licenseKey;
			settings.Save();
			return true;
		}

		private void _enterKeyButton_Click(object sender, System.EventArgs e)
		{
			using( RegistrationEnterKey enterKey = new RegistrationEnterKey() )
			{
				enterKey.ShowDialog(this);
				// The key is checked whatever the inner dialog returned, and only a stored key
				// closes this prompt.
				if( SaveLicenseKey(enterKey.LicenseKey) )
				{
					Close();
				}
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationForm));
			this._msgLabel = new System.Windows.Forms.Label();
			this._enterKeyButton = new System.Windows.Forms.Button();
			this._closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _msgLabel
			// 
			this._msgLabel.Location = new System.Drawing.Point(12, 11);
			this._msgLabel.Name = "_msgLabel";
			this._msgLabel.Size = new System.Drawing.Size(440, 110);
			this._msgLabel.TabIndex = 0;
			// 
			// _enterKeyButton
			// 
			this._enterKeyButton.Location = new System.Drawing.Point(246, 134);
			this._enterKeyButton.Name = "_enterKeyButton";
			this._enterKeyButton.Size = new System.Drawing.Size(120, 24);
			this._enterKeyButton.TabIndex = 1;
			this._enterKeyButton.Text = "Enter License Key...";
			this._enterKeyButton.Click += new System.EventHandler(this._enterKeyButton_Click);
			// 
			// _closeButton
			// 
			this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._closeButton.Location = new System.Drawing.Point(372, 134);
			this._closeButton.Name = "_closeButton";
			this._closeButton.Size = new System.Drawing.Size(80, 24);
			this._closeButton.TabIndex = 2;
			this._closeButton.Text = "Close";
			// 
			// RegistrationForm
			// 
			this.AcceptButton = this._closeButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._closeButton;
			this.ClientSize = new System.Drawing.Size(464, 170);
			this.Controls.Add(this._closeButton);
			this.Controls.Add(this._enterKeyButton);
			this.Controls.Add(this._msgLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegistrationForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Registration";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
