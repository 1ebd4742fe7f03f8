using System;
using UnityEngine;
using System.IO;

namespace ZENVOVIK
{
	/// <summary>
	/// Config saver.
	/// </summary>
	public class ConfigSaver
	{
		/// Config instance.
		public static ConfigSaver CONFIG_SAVER = null;

		/// Save parameters.
		public ConfigParameters parameters;

		/// Base name.
		private string baseName;

		/// Config base name.
		private string configFileName;

		/// <summary>
		/// Initializes a new instance of the <see cref="ZENVOVIK.ConfigSaver"/> class.
		/// </summary>
		public ConfigSaver ()
		{
			CONFIG_SAVER = this;
			
			baseName = MainDefines.SAVE_NAME;
			configFileName = baseName + "_Config_" + MainDefines.VERSION_NUMBER + ".txt";

			//New one.
			parameters = new ConfigParameters ();

			//Read
			ReadConfig ();
		}

		/// <summary>
		/// Reads the config.
		/// </summary>
		public void ReadConfig()
		{
			StreamReader reader = new StreamReader(GetConfigFilePath());
			
			//Read all lines.
			parameters.actualTotalCash = ReadParameter(reader, 0);
			parameters.leftVideosToSee = 0;
			ReadParameter(reader, 0);
			
			for (int i = 0; i < parameters.listOfUnlockedCars.Count; i++)
			{
				parameters.listOfUnlockedCars[i] = ReadParameter(reader, 0);
			}
			
			for (int i = 0; i < parameters.listOfUnlockedWeapons.Count; i++)
			{
				parameters.listOfUnlockedWeapons[i] = ReadParameter(reader, 0);
			}
			
			for (int i = 0; i < parameters.listOfDoneMissions.Count; i++)
			{
				parameters.listOfDoneMissions[i] = ReadParameter(reader, 0);
			}
			
			for (int i = 0; i < parameters.listOfUnlockedProperties.Count; i++)
			{
				parameters.listOfUnlockedProperties[i] = ReadParameter(reader, 0);
			}


			parameters.selectedOufit = ReadParameter(reader, 0);
			parameters.sensitivity = ReadFloatParameter(reader, parameters.sensitivity);
			
			reader.Close();

			//Set first weapon as pistol only for FPS version.
			if (MainDefines.FPS_CAMERA)
			{
				parameters.listOfUnlockedWeapons[0] = 1;
			}
			
			SaveConfig();
		}
		
		/// <summary>
		/// Saves the config.
		/// </summary>
		public void SaveConfig()
		{
			try
			{
				//Save config.
				StreamWriter writer = new StreamWriter(GetConfigFilePath());
				
				writer.WriteLine(parameters.actualTotalCash);
				writer.WriteLine(parameters.leftVideosToSee);
				for (int i = 0; i < parameters.listOfUnlockedCars.Count; i++)
				{
					writer.WriteLine(parameters.listOfUnlockedCars[i]);
				}
				for (int i = 0; i < parameters.listOfUnlockedWeapons.Count; i++)
				{
					writer.WriteLine(parameters.listOfUnlockedWeapons[i]);
				}
				for (int i = 0; i < parameters.listOfDoneMissions.Count; i++)
				{
					writer.WriteLine(parameters.listOfDoneMissions[i]);
				}
				for (int i = 0; i < parameters.listOfUnlockedProperties.Count; i++)
				{
					writer.WriteLine(parameters.listOfUnlockedProperties[i]);
				}

				writer.WriteLine(parameters.selectedOufit);
				writer.WriteLine(parameters.sensitivity);

				writer.Close();
			}
			catch(Exception ex)
			{
				Debug.Log("NOTE: something is wrong when ReadConfig -> " + ex);
			}
		}
		
		#region PRIVATE METHODS -------------------------------------------------------------------

		/// <summary>
		/// Load this instance if not exists.
		/// </summary>
		public static void LoadIfNotExists()
		{
			if (CONFIG_SAVER == null)
			{
				Debug.Log("Initialise ConfigSaver");
				CONFIG_SAVER = new ConfigSaver();
			}
		}
		
		/// <summary>
		/// Gets the config file path.
		/// </summary>
		/// <returns>The config file path.</returns>
		private string GetConfigFilePath()
		{
			string folderPath = Application.dataPath + "/GarteVia/"+baseName+"/Config/";
			
			string filePath = folderPath + configFileName;
			filePath = Application.persistentDataPath + "/" + configFileName;
			
			//Create file if not exists.
			CreateFileIfNotExists(filePath);
			
			return filePath;
		}
		
		/// <summary>
		/// Creates the file if not exists.
		/// </summary>
		/// <param name="filePath">File path.</param>
		void CreateFileIfNotExists(string filePath)
		{
			try
			{
				StreamReader reader = new StreamReader(filePath);
				reader.Read();
				reader.Close();
			}
			catch(Exception)
			{
				Debug.Log("Create file in " + filePath);
				StreamWriter file = new StreamWriter (filePath);
				file.Close();
			}
		}
		
		/// <summary>
		/// Loads the parameter.
		/// </summary>
		/// <param name="reader">Reader.</param>
		/// <param name="def">Default value.</param>
		private int ReadParameter(StreamReader reader, int def)
		{
			try
			{
				int r = 0;
				int.TryParse(reader.ReadLine(), out r);
				
				return r;
			}
			catch(Exception)
			{
				return def;
			}
		}

		/// <summary>
		/// Loads a decimal parameter.
		/// </summary>
		/// <param name="reader">Reader.</param>
		/// <param name="def">Default value.</param>
		private float ReadFloatParameter(StreamReader reader, float def)
		{
			try
			{
				float r;
				if (float.TryParse(reader.ReadLine(), out r))
				{
					return r;
				}
				
				return def;
			}
			catch(Exception)
			{
				return def;
			}
		}
		#endregion
		
	}
}
