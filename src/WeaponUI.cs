/*
 * Holds the UI references and state for one weapon entry in a store list, identified by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUI : MonoBehaviour
{
    public int index;
    public Text gunName;
    public Text gunPrice;
    public Image gunImage;
    public Slider damageSlider;
    public Slider accuracySlider;
    public bool isUnlocked;
    public Text buyText;
}
