using UnityEngine;

namespace ZENVOVIK
{
	/// <summary>
	/// Ads manager class.
	/// </summary>
	public class AdsManager
	{
		/// Ads manager instance.
		public static AdsManager ADS_MANAGER = null;
		
		/// If the adds has already started.
		public static bool ADDS_ALREADY_STARTED = false;
		
		/// Time to count until show new video.
		private float timeBetweenAutomaticVideos = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="ZENVOVIK.AdsManager"/> class.
		/// </summary>
		private AdsManager ()
		{
			ADS_MANAGER = this;

			timeBetweenAutomaticVideos = SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS;
		}
		
		/// <summary>
		/// Updates the video system.
		/// </summary>
		public void Update()
		{
			if (SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS > 0)
			{
				if ( timeBetweenAutomaticVideos <= 0)
				{
					timeBetweenAutomaticVideos = SuperConfigurator.TIME_BETWEEN_AUTOMATIC_ADDS;
					
					ShowVideo(true, "AdsManager:Update");
				}
				
				timeBetweenAutomaticVideos -= Time.deltaTime;
			}
		}

		public void ShowVideoOnMissionFinished()
		{
			ShowVideo (true, "ShowVideoOnMissionFinished");
		}

		/// <summary>
		/// Shows the video.
		/// </summary>
		/// <param name="rewarded">If set to <c>true</c> rewarded.</param>
		public void ShowVideo(bool rewarded, string zone)
		{
			Debug.Log ("ShowVideo -> " + zone);
			LoadIfNotExists();

			if (SuperConfigurator.ADDS_ENABLED)
			{
				if (ADS_MANAGER != null)
				{
					bool videoShown = false;
					if (videoShown)
					{
						InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText("Watching\nvideo!", 0.5f);
						ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow = false;
					}
					else
					{
						InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText("Video\ndisabled!", 0.5f);
						ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee--;
						if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee <= 0)
						{
							ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee = 0;
						}
						ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow = true;
					}
				}
			}
			else
			{
				InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText("Debug mode!", 0.5f);
				ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee = 0;
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += ConfigSaver.CONFIG_SAVER.parameters.cashToGiveForEveryVideo;
				
				//Save cash.
				ConfigSaver.CONFIG_SAVER.SaveConfig();
			}
		}
		
		/// <summary>
		/// Does the on fail.
		/// </summary>
		public void DoOnFail()
		{
			//Without video, info to user
			InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText("Problem\nloading\nvideos!", 0.5f);
			
			//Remove 1 pay of video and save
			ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee--;
			if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee <= 0)
			{
				ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee = 0;
			}
			
			//Only show if there is videos left.
			if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee > 0)
			{
				InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText(ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee + " videos left!", 0.5f);
			}

			ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow = true;
		}
		
		/// <summary>
		/// Does on rewarded finished.
		/// </summary>
		public void DoOnClosed()
		{
			//Remove 1 pay of video and save
			ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee--;
			if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee <= 0)
			{
				ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee = 0;
			}
			
			//Only show if there is videos left.
			if (ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee > 0)
			{
				InputManager.INPUT_MANAGER.ShowSpecialPauseInformationText(ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee + " videos left!", 0.5f);
			}

			ConfigSaver.CONFIG_SAVER.parameters.weCanSeeVideosNow = true;
			ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += ConfigSaver.CONFIG_SAVER.parameters.cashToGiveForEveryVideo;
			
			//Save cash.
			ConfigSaver.CONFIG_SAVER.SaveConfig();
		}
		
		/// <summary>
		/// Load this instance if not exists.
		/// </summary>
		public static void LoadIfNotExists()
		{
			if (ADS_MANAGER == null)
			{
				Debug.Log("Initialise AdsManager");
				ADS_MANAGER = new AdsManager();
			}
		}
	}
}
