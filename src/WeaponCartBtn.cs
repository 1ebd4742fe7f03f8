/*
 * Shop button for one ammo pack. The serializable property block holds the pack's sprite, price,
 * ammo count and name, and writes them into its UI Image and Text fields, which the MonoBehaviour
 * does once on Start.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class weaponCartBttnPropertise{

	public Image WeaponImage;
	public Sprite WeaponSprite;
	public Text WeaponPriceTextField;
	public int WeaponPrice;
	public int AmmoCount;
	public Text WeaponQuantity;
	public string WeaponName;

	public void SetValue()
	{
		WeaponImage.sprite = WeaponSprite;
		// A price of 500 shows "$ 500", and an ammo count of 5 named Grenade shows "5 Grenade".
		WeaponPriceTextField.text = "$ " + WeaponPrice.ToString ();
		WeaponQuantity.text = AmmoCount.ToString () + " " + WeaponName;
	}

}

public class WeaponCartBtn : MonoBehaviour {
	
	public weaponCartBttnPropertise m_CartPropertise = new weaponCartBttnPropertise();

	void Start () {
		SetValue ();
	}

	public void SetValue(){
		m_CartPropertise.SetValue ();
	}

}
