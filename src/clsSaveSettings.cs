/*
 * Stores game settings as a flat binary file of name/value records, by default "settings.dat"
 * beside the executable. A caller opens a write or read session with CreateSession, calls
 * SaveSettings or LoadSettings once per record, then calls CloseSession for the same direction.
 * Each record is a length-prefixed string followed by an Int32 or Boolean, and no type marker is
 * stored, so readers must request values in the same order and types in which they were written.
 */
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace BrakingHeadCE
{
	public class clsSaveSettings
	{
		private string sPath;
		private string SettingsName;
		private BinaryWriter DataOut;
		private BinaryReader DataIn;

		public string FullPath
		{
			get
			{
				return sPath;
			}
			set
			{
				sPath = value;
			}
		}

		public string FileName
		{
			get
			{
				return SettingsName;
			}
			set
			{
				SettingsName = value;
			}
		}

		public clsSaveSettings()
		{
			// GetDirectoryName drops the trailing separator, so one is appended because file paths
			// are built by plain concatenation of FullPath and FileName.
			this.FullPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + "\\";
			this.FileName = "settings.dat";
		}

		public clsSaveSettings(string path, string filename)
		{
			this.FullPath = path;
			this.FileName = filename;
		}

		public clsSaveSettings(string filename)
		{
			this.FullPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + "\\";
			this.FileName = filename;
		}

		public bool SaveSettings(string sName, int sVal)
		{
			bool blSaved = true;
			try
			{
				// Throws if no write session is open, because DataOut is only created by
				// CreateSession(true).
				DataOut.Write(sName);
				DataOut.Write(sVal);
			}

			catch 
			{
				blSaved = false;
				throw;
			}

			return blSaved;
		}

		public bool SaveSettings(string sName, bool sVal)
		{
			bool blSaved = true;
			try
			{
				DataOut.Write(sName);
				DataOut.Write(sVal);
			}

			catch 
			{
				blSaved = false;
				throw;
			}

			return blSaved;
		}

		public void showError(string eMessage)
		{
			MessageBox.Show(eMessage, "Error", MessageBoxButtons.OK , MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		public bool LoadSettings(ref string sName, ref int sVal)
		{
			bool blReaded = true;
			try
			{
				// On an empty file nothing is read and the ref arguments keep the values the
				// caller passed in.
				if (DataIn.BaseStream.Length != 0)
				{
					sName = DataIn.ReadString();
					sVal = DataIn.ReadInt32();
				}
			}
			catch
			{
				blReaded =  false;
				throw;
			}

			return blReaded;
		}

		public bool LoadSettings(ref string sName, ref bool sVal)
		{
			bool blReaded = true;
			try
			{
				if (DataIn.BaseStream.Length != 0)
				{
					sName = DataIn.ReadString();
					sVal = DataIn.ReadBoolean();
				}
			}
			catch
			{
				blReaded =  false;
				throw;
			}

			return blReaded;
		}

		public bool CreateSession(bool Write)
		{
			if (Write)
			{
				try
				{
					// FileMode.Create truncates any existing file, so every save session rewrites
					// the whole file.
					DataOut = new BinaryWriter(new FileStream(sPath + SettingsName, FileMode.Create));
				}
				catch 
				{
					return false;
				}
			}
			else
			{
				try
				{
					DataIn = new BinaryReader(new FileStream(sPath + SettingsName, FileMode.Open));
				}
				catch
				{
					return false;
				}
			}
			return true; 
		}

		public bool CloseSession(bool Write)
		{
			if (Write & DataOut != null)
			{
				DataOut.Close();
			}
			else if (!Write & DataIn != null)
			{
				DataIn.Close();
			}
			return true; 
		}

		/// <summary>
		/// Both streams are closed first so the file is no longer held open when it is deleted.
		/// </summary>
		public void DeleteSettingsFile()
		{
			this.CloseSession(false);
			this.CloseSession(true);
			File.Delete(sPath + SettingsName);
		}
	}
}
