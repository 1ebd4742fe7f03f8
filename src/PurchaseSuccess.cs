/*
 * Fills the purchase confirmation with the old total, the bought amount and the new total, plays a
 * money sound, adds the cash and saves the config. A ray image spins meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseSuccess : MonoBehaviour
{
    [SerializeField]
    private Transform m_CashGodsRay;
    [SerializeField]
    private float m_GodsRaySpeed;

    [SerializeField]
    private Text m_OldCashText;
    [SerializeField]
    private Text m_NewCashText;
    [SerializeField]
    private Text m_TotalCashText;
    [SerializeField]
    private Text m_RecievedCashText;

    /// <summary>
    /// Called when purchase is success
    /// </summary>
    /// <param name="cashPurchased"> cash package value</param>
    public void OnPurchaseSuccess(int cashPurchased)
    {
        // The texts are built before the increment: with 3000 saved and 1000 bought, the old text
        // shows $ 3000 and both total texts show $ 4000.
        m_OldCashText.text = "$ " + ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
        m_NewCashText.text = "$ " + cashPurchased;
        m_TotalCashText.text = "$ " + (ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash + cashPurchased);
        m_RecievedCashText.text = "$ " + (ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash + cashPurchased);
        ZENVOVIK.MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
        ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += cashPurchased;
        ZENVOVIK.ConfigSaver.CONFIG_SAVER.SaveConfig();
    }

    private void Update()
    {
        // The turn amount is scaled by frame time, so the speed is per second, not per frame.
        m_CashGodsRay.Rotate(m_CashGodsRay.forward * m_GodsRaySpeed * Time.deltaTime);
    }
}
