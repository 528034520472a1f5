/*
 * Holds the application's settings and reads and writes them as XML in OnTime.config under the
 * application's base directory, falling back to defaults when the file cannot be read. The
 * connection string and demo key are stored encrypted and decrypted on first read into private
 * fields, while their setters encrypt and cache together. DemoFirstRun and DemoExpireDate are
 * views over the demo key, whose first character is a Y or N flag followed by a short date.
 * RegistrationInfo is serialized as a nested element.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using TalmeTix.Common.Utilities;

namespace TalmeTix.OnTime.Settings
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	public class AppSettings
	{
		[XmlElement(ElementName="ConString")]
		public string EncryptedConString;
		[XmlElement]
		public RegistrationInfo RegistrationInfo;
		[XmlElement]
		public bool FirstTime;
		[XmlElement]
		public string LastLogginId;
		[XmlElement]
		public bool UseProxyForWebServices;
		[XmlElement]
		public string ProxyServer;
		[XmlElement]
		public bool CheckForNewVersion;
		[XmlElement]
		public bool ShowLoginInfo;
		[XmlElement(ElementName="DemoKey")]
		public string EncryptedDemoKey;
		[XmlIgnore]
		string conString;
		[XmlIgnore]
		string demoKey;
		[XmlIgnore()]
		public string ConString
		{
			get
			{
				// An empty cache means not yet decrypted: XmlSerializer runs the constructor,
				// which clears conString, then fills EncryptedConString from the file, so the
				// first read decrypts it.
				if(conString==""){
					conString=TalmeTix.Common.Utilities.Security.DecryptString(EncryptedConString);
				}
				return conString;
			}
			set
			{
				EncryptedConString=TalmeTix.Common.Utilities.Security.EncryptString(value);
				conString=value;
			}
		}
		[XmlIgnore()]
		public string DemoKey
		{
			get
			{
				// Decryption failures are swallowed, and an empty or null key becomes "N", so
				// callers always get at least the flag character.
				try
				{
					if(demoKey=="")
					{
						demoKey=TalmeTix.Common.Utilities.Security.DecryptString(EncryptedDemoKey);
					}
				}
				catch {}
				if(demoKey==null || demoKey=="")
				{
					demoKey="N";
				}
				return demoKey;
			}
			set
			{
				EncryptedDemoKey=TalmeTix.Common.Utilities.Security.EncryptString(value);
				demoKey=value;
			}
		}
		[XmlIgnore()]
		public bool DemoFirstRun
		{
			get
			{
				try
				{
					return (DemoKey.StartsWith("Y"));
				}catch{/*incorrectly formatted*/}
				return false;
			}
			set
			{
				// Rewrites the flag while keeping the current expiry date; if that date cannot be
				// parsed, DateTime.MinValue is written instead.
				DemoKey=(value?"Y":"N") + DemoExpireDate.ToShortDateString();
			}
		}
		[XmlIgnore()]
		public DateTime DemoExpireDate
		{
			get
			{
				try{
					// Everything after the flag is parsed as a date in the current culture, e.g.
					// "Y" followed by a short date string; parse failures return
					// DateTime.MinValue.
					return Convert.ToDateTime(DemoKey.Substring(1));
				}
				catch{/* not formatted properly, return min*/}
				return DateTime.MinValue;
			}
			set
			{
				// DemoKey[0] is a char, so concatenation keeps the flag and replaces only the date
				// part.
				DemoKey=DemoKey[0] + value.ToShortDateString();
			}
		}
		public AppSettings()
		{
			InitializeObjects();
		}
		private void InitializeObjects()
		{
			// Assigning through the properties also sets the encrypted fields, which is why
			// EncryptedDemoKey is set to empty again after the DemoKey setter has filled it.
			ConString="";
            conString = "";
            RegistrationInfo=new RegistrationInfo();
			FirstTime=true;
			LastLogginId="";
			UseProxyForWebServices=false;
			ProxyServer="";
			DemoKey="";
			EncryptedDemoKey="";
			CheckForNewVersion=true;
			ShowLoginInfo=true;
		}
		public void Serialize()
		{
			this.Serialize(AppDomain.CurrentDomain.BaseDirectory + "\\OnTime.config");
		}
		public void Serialize(string filePath)
		{
			XmlSerializer ser = new XmlSerializer(typeof(AppSettings));
			StreamWriter writer;
			// A null or empty path falls back to the same default file as the parameterless
			// overload.
			if(filePath == null || filePath=="")
			{
				writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\OnTime.config");
			}
			else
			{
				writer =  new StreamWriter(filePath);
			}
			ser.Serialize(writer, this);
			writer.Close();
		}
		public static AppSettings Deserialize()
		{
			return Deserialize(null);
		}
		public static AppSettings Deserialize(string _filePath)
		{
			XmlSerializer ser = new XmlSerializer(typeof(AppSettings));
			AppSettings ret;
			try
			{
				StreamReader reader;
				if(_filePath == null || _filePath == "")
				{
					reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "\\OnTime.config");
				}
				else
				{
					reader = new StreamReader(_filePath);
				}
				using (reader)
				{
					ret =(AppSettings)ser.Deserialize(reader);
				}
				// IndexOf returns -1 when "server" is absent, so a value that is already encrypted
				// passes through unchanged.
				if(ret.EncryptedConString.IndexOf("server")>=0)
				{
					ret.EncryptedConString=Security.EncryptString(ret.EncryptedConString);
				}	
				//doing this here seems redundant, but on the server settings (ie. file) the string may be a clear text
				//if this is false then someone encrypted the string on the server settings, otherwise it will
				//decrypt and will be recognized as clear text
			}
			catch
			{
				// Any failure, such as a missing file or malformed XML, yields a fresh default
				// object instead of an exception.
				return new AppSettings();
			}
			return ret;
		}
	}
	/// <summary>
	/// Registration details stored inside AppSettings; the constructor sets every field to an empty
	/// string, so none is null when serialized.
	/// </summary>
	public class RegistrationInfo
	{
		[XmlElement]
		public string ProductKey;
		[XmlElement]
		public string CompanyName;
		[XmlElement]
		public string ContactFirst;
		[XmlElement]
		public string ContactLast;
		[XmlElement]
		public string ContactEmail;
		[XmlElement]
		public string NumOfUsers;
		[XmlElement]
		public string Comments;
		public RegistrationInfo()
		{
			ProductKey="";
			CompanyName="";
			ContactFirst="";
			ContactLast="";
			ContactEmail="";
			NumOfUsers="";
			Comments="";
		}
	}
}
