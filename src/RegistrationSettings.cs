/*
 * Stores the license key as XML in the user's application data folder through XmlSerializer. Save
 * overwrites the file in UTF-8. Load deserializes the file when it exists. When there is no file,
 * it returns a new instance with an empty key, so the license check gets a string rather than null
 * in that case.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace TALibProExcel
{
	[XmlRoot(Namespace = "http://www.tictactec.com")]
	public class RegistrationSettings
	{
		public string LicenseKey;

		public void Save()
		{
			  string settingsFile = SettingsFile;
			  XmlWriter settingsWriter = new XmlTextWriter( settingsFile, System.Text.Encoding.UTF8 );
			  System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(RegistrationSettings));
			  serializer.Serialize(settingsWriter, this);
			  settingsWriter.Close();
		}

		public static RegistrationSettings Load()
		{
			string settingsFile = SettingsFile;
			RegistrationSettings settings = null;
			if(System.IO.File.Exists(settingsFile))
			{
				XmlTextReader settingsReader = new XmlTextReader( settingsFile );
				// With no resolver, the reader does not fetch external resources such as DTDs that
				// the file refers to.
				settingsReader.XmlResolver = null;
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(RegistrationSettings));
				settings = serializer.Deserialize(settingsReader) as RegistrationSettings;
				settingsReader.Close();
			}
			else
			{
				settings = new RegistrationSettings();
				// An empty key stands for "no key stored" when the file is absent.
				settings.LicenseKey = "";
			}
			return settings;
		}

		private static string SettingsFile
		{
			get
			{
				// The full path is the roaming ApplicationData folder joined with a file name from
				// TAPCore.Convert.
				string settingsPath = System.Environment.GetFolderPath( System.Environment.SpecialFolder.ApplicationData );
				return settingsPath + @"\" + TAPInternal.TAPCore.Convert( "Ygg2EPndZDFPm6DXeQ84rAIuZ5GK4SFJkzqa/3zCQKA=" );
			}
		}
	}
}
