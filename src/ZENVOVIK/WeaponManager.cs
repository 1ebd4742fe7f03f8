/*
 * Pools weapon effects and fires shots. Awake registers the singleton. Start makes sure the config
 * is loaded, then creates 9 shoot lights, 40 physical bullets under a "PHY_BULLETS" container, and
 * one bazooka missile in that same container. ShootNewPhyBullet handles rifles by flashing a light
 * and firing numberOfBullesPerShoot pooled bullets. It handles the bazooka by reusing the single
 * missile when stock allows, and does nothing for grenades. Bullets and lights are reused in
 * ring-buffer order, so firing beyond the pool size takes over the oldest one even if it is still
 * in flight. Update shows each light while its timer is positive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class WeaponManager : MonoBehaviour
	{

		public static WeaponManager WEAPON_MANAGER = null;

		public GameObject genericBullet;
		public GameObject weaponsPrefab;
		public GameObject shootLightPrefab;
		public GameObject ManualWeaponPrefab;
		public BazookaMissile bazookaMissile;

		public bool canShootBazooka = true;

		/// <summary>
		/// Next slot in the bullet ring; wraps to 0 at the end of phyBulletList.
		/// </summary>
		private int actualPhyBulletIndex = 0;
		private int actualShootLighttIndex = 0;

		private BazookaMissile m_BazookaMissile;

		List<GenericPhyBullet> phyBulletList = new List<GenericPhyBullet>();
		List<float> shootLightCounterList = new List<float>();
		List<GameObject> shootLightList = new List<GameObject>();

		public Image gunImage;
		public Sprite handSprite;

		void Awake ()
		{
			WEAPON_MANAGER = this;
		}

		// Use this for initialization
		void Start ()
		{
			// Runs before the pools are created.
			ConfigSaver.LoadIfNotExists ();
			CreateShootLights ();
			CreatePhyBullets ();
			// Must run after CreatePhyBullets, because it finds the "PHY_BULLETS" container by
			// name.
			CreateBazookaMissiles ();
		}

		void CreateShootLights ()
		{
			// Nine lights; the tenth flash in quick succession reuses the first light.
			for (int s = 0; s < 9; s++) {
				GameObject tempGO = Instantiate (shootLightPrefab);
				tempGO.gameObject.SetActive (false);
				shootLightList.Add (tempGO);
				shootLightCounterList.Add (0);
			}
		}

		void CreatePhyBullets ()
		{
			GameObject tempContainer = BasicFunctions.CreateContainerIfNotExists ("PHY_BULLETS");
			for (int p = 0; p < 40; p++) {
				GenericPhyBullet tempPhyBull = Instantiate (genericBullet).GetComponent<GenericPhyBullet> ();
				tempPhyBull.transform.parent = tempContainer.transform;
				tempPhyBull.gameObject.SetActive (false);
				phyBulletList.Add (tempPhyBull);
			}
		}

		void CreateBazookaMissiles ()
		{
			GameObject tempContainer = GameObject.Find ("PHY_BULLETS");
			m_BazookaMissile = Instantiate (bazookaMissile);
			m_BazookaMissile.transform.parent = tempContainer.transform;
			m_BazookaMissile.gameObject.SetActive (false);
		}

		void ShowShootLight (GenericWeapon weapon)
		{
			// Keeps the light on for about 0.1 seconds until Update's countdown reaches zero.
			shootLightCounterList [actualShootLighttIndex] = 0.1f;
			shootLightList [actualShootLighttIndex].transform.position = weapon.GetActualWeaponLaunchZone ().transform.position;
			shootLightList [actualShootLighttIndex].transform.rotation = weapon.GetActualWeaponLaunchZone ().transform.rotation;
			// Parenting makes the light follow the muzzle; it stays attached there until the slot
			// is reused.
			shootLightList [actualShootLighttIndex].transform.parent = weapon.GetActualWeaponLaunchZone ().transform;
			shootLightList [actualShootLighttIndex].gameObject.SetActive (true);
			actualShootLighttIndex++;
			if (actualShootLighttIndex >= shootLightList.Count) {
				actualShootLighttIndex = 0;
			}

		}

		public void ShootNewPhyBullet (bool AIShoot, GenericControllable shooter, GenericWeapon weapon, string zone)
		{
			switch (weapon.type) {
			case WeaponType.Rifle:
				ShowShootLight (weapon);

				// Each bullet takes the next slot, e.g. 5 bullets starting at index 38 use 38, 39,
				// 0, 1 and 2.
				for (int i = 0; i < weapon.numberOfBullesPerShoot; i++) {
					GenericPhyBullet tempBullet = phyBulletList [actualPhyBulletIndex];

					// Unity's object test is false for a destroyed bullet; that slot is only
					// logged, but the index still advances.
					if (tempBullet && tempBullet.gameObject) {
						// The weapon sound restarts once per bullet.
						weapon.GetComponent<AudioSource> ().Play ();
						tempBullet.gameObject.SetActive (true);
						tempBullet.Shoot (AIShoot, shooter.gameObject, weapon, 4);
					} else {
						print ("NOTE -> phy bullet already destroyed -> actualPhyBulletIndex: " + actualPhyBulletIndex);
					}
					actualPhyBulletIndex++;
					if (actualPhyBulletIndex >= phyBulletList.Count) {
						actualPhyBulletIndex = 0;
					}
				}
				break;
			case WeaponType.Grenade:
				break;
			case WeaponType.Bazooka:
				// Fires only when BazookaStock returns true; with a single missile, a new shot
				// moves the one already in flight.
				if (MainManager.MAIN_MANAGER.weaponM.BazookaStock()) {
					canShootBazooka = true;
					weapon.GetComponent<AudioSource> ().Play ();
					m_BazookaMissile.transform.position = weapon.GetActualWeaponLaunchZone ().position;
					m_BazookaMissile.transform.rotation = weapon.GetActualWeaponLaunchZone ().rotation;
					m_BazookaMissile.gameObject.SetActive (true);
					m_BazookaMissile.ShootNow ();

				}
				break;

			}

		}


		public float GetActualWeaponDispersion ()
		{
			// The same dispersion is returned for every weapon.
			return 0.05f;
		}

		void Update ()
		{
			for (int i = 0; i < shootLightList.Count; i++) {
				// The light is shown before its timer is reduced, so one set to 0.1 is visible for
				// at least one frame.
				shootLightList [i].gameObject.SetActive (shootLightCounterList [i] > 0);
				shootLightCounterList [i] -= Time.deltaTime;
			}
		}
	}

}
