/*
 * Holds grenade, bazooka and time bomb ammo and runs the ammo shop. Grenade and bazooka counts are
 * loaded from PlayerPrefs and written back on every change, while the time bomb count lives only
 * in memory. The Stock methods run once per shot: each spends a round, or opens the matching cart
 * panel when empty. Buying takes two steps: Get…Ammo checks cash against the chosen button and
 * stores weaponType and weaponIndex, then AmmoBuy deducts, adds rounds, saves and closes panels. A
 * player who cannot afford the pack sees the video ad panel if an ad is ready, otherwise the
 * rate-us panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponM : MonoBehaviour {
	public int timeBomb = 3;
	public int grenade = 3, bazooka = 3;
	int m_ammoPrice , m_ammoCount ;

	public   GameObject grenadeCartPanel;
	public   List<WeaponCartBtn> grenadeCartBttn;

	public  GameObject bazookaCartPanel;
	public  List<WeaponCartBtn> bazookaCartBttn;

	[SerializeField] GameObject weaponBuyConfermationPanel;

	[SerializeField] GameObject RateUsPanel;
	public GameObject  videoAdPanel;

	string weaponType;
	int weaponIndex;
	
	void Start () {
		// GetInt returns 0 for a missing key, so a first run starts with zero grenades and
		// bazookas, replacing the Inspector value of 3.
		grenade = PlayerPrefs.GetInt ("grenade");
		bazooka = PlayerPrefs.GetInt ("bazooka");

		// Buttons are appended in hierarchy order, and that order is the index used by
		// GetGrenadeAmmo and AmmoBuy.
		foreach (Transform child in grenadeCartPanel.transform) {
			if (child.GetComponent<WeaponCartBtn> () != null) {
				grenadeCartBttn.Add (child.GetComponent<WeaponCartBtn> ());
			}
		}

		foreach (Transform child in bazookaCartPanel.transform) {
			if (child.GetComponent<WeaponCartBtn> () != null) {
				bazookaCartBttn.Add (child.GetComponent<WeaponCartBtn> ());
			}
		}
	}
		
	public void BazookaFired()
	{
		// There is no floor here, and BazookaStock calls this only while the count is above zero.
		bazooka--;
		PlayerPrefs.SetInt ("bazooka", bazooka);
	}
	public void GrenadeFired()
	{
		grenade--;
		PlayerPrefs.SetInt ("grenade", grenade);
	}
	
	public void TimeBombFired()
	{
		timeBomb--;
	}

  
    public bool BazookaStock()
    {
        bool ret = false;
                
        if (bazooka <= 0)
        {
            ret = false;
			showWeaponUI (WeaponWareHouse.BAZOOKA);
        }
        else
        {
            ret = true;
            BazookaFired();
        }
		// Code 1 refreshes the bazooka count and 2 the grenade count, the same codes AmmoBuy uses.
		UIManager.Instance.updateWeaponCount (1);
        return ret;
    }
   
    public bool GrenadeStock()
    {
        bool ret = false; 
		
        if (grenade <= 0)
        {
            ret = false;
			showWeaponUI (WeaponWareHouse.GRENADE);
        }
        else
        {
            GrenadeFired();
            ret = true;
        }
		UIManager.Instance.updateWeaponCount (2);
        return ret;
    }

	public bool TimeBombStock()
	{
		bool ret = false;
		
		if (timeBomb <= 0)
		{
			ret = false;
		}
		else
		{
			TimeBombFired ();
			ret = true;
		}
		return ret;
	}

	public void ShwoVideoAdPanel(bool toggle = true)
	{
		videoAdPanel.SetActive (toggle);
	}
	public bool checkBalance()
	{
		bool b = false;

		// The price is deducted only when cash covers it, followed by a save and a refresh of the
		// cash display.
		if (ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= m_ammoPrice)
		{
			ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= m_ammoPrice;
			
			b = true;
			ZENVOVIK.ConfigSaver.CONFIG_SAVER.SaveConfig();
			UIManager.Instance.UpdateCash();
		}
		else
		{
			
			b = false;
		}
		return b;
	}

	public void showWeaponUI(string weaponName){
		if (weaponName == WeaponWareHouse.BAZOOKA) {
			bazookaCartPanel.SetActive (true);
		} else if (weaponName == WeaponWareHouse.GRENADE) {
			grenadeCartPanel.SetActive (true);
		} else if (weaponName == WeaponWareHouse.TIMEBOMB) {
		
		}
	}

	public void AmmoBuy()
	{
		// A null weaponType matches neither branch, so only the sound plays and the panels close.
		if (weaponType == WeaponWareHouse.GRENADE) {
			// The balance is not checked again here, because the Get…Ammo call that opened the
			// confirmation already did. For example, 1200 cash and a 500 pack of 5 leave 700 cash
			// and add 5 grenades.
			ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= grenadeCartBttn [weaponIndex].m_CartPropertise.WeaponPrice;
			grenade += grenadeCartBttn [weaponIndex].m_CartPropertise.AmmoCount;
			ZENVOVIK.ConfigSaver.CONFIG_SAVER.SaveConfig ();
			UIManager.Instance.UpdateCash ();
			PlayerPrefs.SetInt ("grenade", grenade);
			UIManager.Instance.updateWeaponCount (2);
		} else if (weaponType == WeaponWareHouse.BAZOOKA) {
			ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= bazookaCartBttn [weaponIndex].m_CartPropertise.WeaponPrice;
			bazooka += bazookaCartBttn [weaponIndex].m_CartPropertise.AmmoCount;
			ZENVOVIK.ConfigSaver.CONFIG_SAVER.SaveConfig ();
			UIManager.Instance.UpdateCash ();
			PlayerPrefs.SetInt ("bazooka", bazooka);
			UIManager.Instance.updateWeaponCount (1);
		}
		ZENVOVIK.MainManager.MAIN_MANAGER.soundManager.AmmoFull ();
		CloseWeaponPanel ();
	}

	public void CloseWeaponPanel()
	{
		RateUsPanel.SetActive (false);
		weaponBuyConfermationPanel.SetActive (false);
		bazookaCartPanel.SetActive (false);
		grenadeCartPanel.SetActive (false);
	}

	public void GetGrenadeAmmo(int index = 0)
	{
		ZENVOVIK.MainManager.MAIN_MANAGER.soundManager.clickSound ();
		// index must fall within grenadeCartBttn.
		if (ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= grenadeCartBttn [index].m_CartPropertise.WeaponPrice) {
			weaponBuyConfermationPanel.SetActive (true);
			weaponType = WeaponWareHouse.GRENADE;
			weaponIndex = index;
		} else if (IronSource.Agent.isRewardedVideoAvailable ()) {
			videoAdPanel.SetActive (true);
		} else {
			RateUsPanel.SetActive (true);
		}
		
	}

	public void GetBazookaAmmo(int index = 0)
	{
		ZENVOVIK.MainManager.MAIN_MANAGER.soundManager.clickSound ();
		if (ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= bazookaCartBttn [index].m_CartPropertise.WeaponPrice) {
			weaponBuyConfermationPanel.SetActive (true);
			weaponType = WeaponWareHouse.BAZOOKA;
			weaponIndex = index;
		} else if (IronSource.Agent.isRewardedVideoAvailable ()) {
			videoAdPanel.SetActive (true);
		} else {
			RateUsPanel.SetActive (true);
		}
		
	}
}
