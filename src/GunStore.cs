/*
 * Runs the gun store screen. Weapons are registered from outside through SetWeapon, and on enable
 * each WeaponUI slot is filled from the weapon at the same position. OnBuyClick uses the slot's
 * index to check the price, deduct cash, and mark the weapon unlocked both in the saved config and
 * in memory. It also shows a success panel whose god-ray spins in Update. OnPurchaseSuccessClick
 * ends the active mission if that mission is a weapon purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

public class GunStore: MonoBehaviour
{
    [SerializeField]
    private WeaponUI[] m_WeaponUI;

    [SerializeField]
    private GameObject m_NotEnoughCash;

    [SerializeField]
    private AudioClip m_NotEnoughCashAudio;

    [Header("Buy Gun Screen")]
    [SerializeField]
    private Text m_CashText;

    [Space, Header("Gun Purchase Success")]
    [SerializeField]
    private Transform m_GunGodsRay;

    [SerializeField]
    private WeaponUI m_GunPurchaseUI;

    [Header("Cash Purchase Success")]
    [SerializeField, Space]
    private Transform m_CashGodsRay;

    [SerializeField]
    private float m_GodsRaySpeed;

    /// <summary>
    /// Filled by SetWeapon in call order. The position in this list is the key shared with
    /// m_WeaponUI and the saved listOfUnlockedWeapons, so the registration order must match the
    /// slot order.
    /// </summary>
    private List<GenericWeapon> m_WeaponList = new List<GenericWeapon>();

    public void SetWeapon(GenericWeapon weapon)
    {
        m_WeaponList.Add(weapon);
    }

    private void OnEnable()
    {
        m_CashText.text = "$ " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
        // The list must hold at least as many weapons as there are UI slots before the screen is
        // first enabled, since slot i reads weapon i.
        SetGunUI();
    }

    private void SetGunUI()
    {
        for (int i = 0; i < m_WeaponUI.Length; i++)
        {
            // Stores the slot's position on its UI so that OnBuyClick can find the matching weapon
            // and saved-unlock entry.
            m_WeaponUI[i].index = i;     
            m_WeaponUI[i].gunName.text = m_WeaponList[i].gunName;
            m_WeaponUI[i].gunPrice.text = "$ " + m_WeaponList[i].price;
            m_WeaponUI[i].damageSlider.value = m_WeaponList[i].damage;
            m_WeaponUI[i].accuracySlider.value = m_WeaponList[i].accuracy;
            m_WeaponUI[i].isUnlocked = m_WeaponList[i].isUnlocked;

            if (m_WeaponUI[i].isUnlocked)
            {
                m_WeaponUI[i].buyText.text = "Equipped";
            }
        }
    }

    public void OnBuyClick(WeaponUI gunUI)
    {
        int index = gunUI.index;
        // An unlocked weapon counts as equipped, so clicking it again does nothing and charges
        // nothing.
        if (gunUI.isUnlocked)
        {
            return;
        }
        // A price exactly equal to the balance is affordable and leaves 0 cash.
        if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= m_WeaponList[index].price )
        {
            // Copies the clicked slot's image and stats onto the success panel before showing it,
            // so the panel shows the weapon just bought.
            m_GunPurchaseUI.gunImage.sprite = gunUI.gunImage.sprite;
            m_GunPurchaseUI.gunImage.preserveAspect = true;
            m_GunPurchaseUI.damageSlider.value = gunUI.damageSlider.value;
            m_GunPurchaseUI.accuracySlider.value = gunUI.accuracySlider.value;
            m_GunPurchaseUI.gameObject.SetActive(true);
            ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= m_WeaponList[index].price;
            ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[index] = 1;
            // Saves after both the cash deduction and the unlock flag are set, so the two are
            // stored together.
            ConfigSaver.CONFIG_SAVER.SaveConfig();
            // A separate PlayerPrefs counter that grows by one with each purchase.
            PlayerPrefs.SetInt("WeaponUnlocked", PlayerPrefs.GetInt("WeaponUnlocked") + 1);
            gunUI.isUnlocked = true;
            // Keeps the in-memory weapon in step with the UI, so the next enable still shows it as
            // equipped.
            m_WeaponList[index].isUnlocked = true;
            gunUI.buyText.text = "Equipped";
            m_CashText.text = "$\t" + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
            SoundManager.Instance.PlayPopUpAudio();
        }
        else
        {
            m_NotEnoughCash.SetActive(true);
            SoundManager.Instance.PlayOneShot(m_NotEnoughCashAudio);
        }
    }

    private void Update()
    {
        if (m_GunPurchaseUI.gameObject.activeSelf)
        {
            // Spins only while the success panel is visible, at m_GodsRaySpeed degrees per second
            // about the ray's own forward axis.
            m_GunGodsRay.Rotate(m_GunGodsRay.forward * m_GodsRaySpeed * Time.deltaTime);
        }
    }


    public void OnPurchaseSuccessClick()
    {
        if (MissionManager.MISSION_MANAGER.actualEnabledMission != null && MissionManager.MISSION_MANAGER.actualEnabledMission.MissionType == MissionType.PurchaseWeapon)
        {
            MissionManager.MISSION_MANAGER.FinishCurrentMission();
        }
    }
}
