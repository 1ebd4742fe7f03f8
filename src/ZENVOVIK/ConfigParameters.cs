using UnityEngine;
using System.Collections.Generic;

namespace ZENVOVIK
{
	/// <summary>
	/// Config parameters.
	/// </summary>
	public class ConfigParameters
	{
		/// How many cash to give for each video.
		public int cashToGiveForEveryVideo = 0;

		/// Max saved cars.
		public static int MAX_SAVED_CARS = 40;

		/// Max saved weapons.
		public static int MAX_SAVED_WEAPONS = 40;

		/// Max saved missions.
		public static int MAX_SAVED_MISSIONS = 400;

		/// Max saved properties.
		public static int MAX_SAVED_PROPERTIES = 40;

		/// The actual total cash.
		public int actualTotalCash = 0;

		/// Videos to rewarded.
		public int leftVideosToSee = 0;

		/// We can see videos now.
		public bool weCanSeeVideosNow = true;

		/// List of unlocked cars.
		public List<int> listOfUnlockedCars = new List<int>();

		/// List of unlocked weapons.
		public List<int> listOfUnlockedWeapons = new List<int>();

		/// Selected ouftit.
		public int selectedOufit = 0;

		/// List of done missions.
		public List<int> listOfDoneMissions = new List<int>();

		/// List of unlocked properties.
		public List<int> listOfUnlockedProperties  = new List<int>();
	
		/// Sensitivity.
		public float sensitivity = 1;

		/// <summary>
		/// Initializes a new instance of the <see cref="ZENVOVIK.ConfigParameters"/> class.
		/// </summary>
		public ConfigParameters ()
		{
			actualTotalCash = 0;
			leftVideosToSee = 0;
			sensitivity = 1;
			
			//Create all lists.
			for (int i = 0; i < MAX_SAVED_CARS; i++)
			{
				listOfUnlockedCars.Add(0);
			}
			
			for (int i = 0; i < MAX_SAVED_WEAPONS; i++)
			{
				listOfUnlockedWeapons.Add(0);
			}
			
			for (int i = 0; i < MAX_SAVED_MISSIONS; i++)
			{
				listOfDoneMissions.Add(0);
			}
			
			for (int i = 0; i < MAX_SAVED_PROPERTIES; i++)
			{
				listOfUnlockedProperties.Add(0);
			}
		}
	}
}
