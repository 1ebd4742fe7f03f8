/*
 * Freezes gameplay while the pause panel is active by setting Time.timeScale to 0 on enable and
 * back to 1 on disable. On opening it loads sensitivity and vibration from PlayerPrefs into the
 * sliders. Slider changes are written back to PlayerPrefs before the value is passed on to the
 * pedestrian or the main manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour
{

    [SerializeField]
    private Slider m_SensitivitySlider;
    [SerializeField]
    private Slider m_VibrationSlider;

    // Time.timeScale = 1 => plays animation normally
    // Time.timeScale = 0 => freezes animation
    // Could be used for pausing
    private void OnEnable()
    {
        Time.timeScale = 0f;

        //Changing default sensitivity and vibration value
        m_SensitivitySlider.value = PlayerPrefs.GetFloat("Sensitivity");
        m_VibrationSlider.value = PlayerPrefs.GetFloat("Vibration");
        updateVibration();
    }

    private void OnDisable()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Called when slider is set
    /// </summary>
    public void OnSensitivityChange()
    {
        PlayerPrefs.SetFloat("Sensitivity", m_SensitivitySlider.value);
        ZENVOVIK.Pedestrian.MAIN_PEDESTRIAN.UpdateSensitivity();
    }

    /// <summary>
    /// Load the main menu
    /// </summary>
    public void OnMainMenuClick()
    {
        Application.LoadLevel(Constant.MENU_SCENE);
    }

    public void OnRateUsClick()
    {

    }

    /// <summary>
    /// Continue the game
    /// </summary>
    public void OnResumeClick()
    {
        // This only clears the pause flag; timeScale is restored when this panel is disabled.
        ZENVOVIK.SceneConnector.PAUSE_MODE = false;
    }

    /// <summary>
    /// Toggles vibration setting
    /// </summary>
    public void ToggleVibrationSetting()
    {
        PlayerPrefs.SetFloat("Vibration", m_VibrationSlider.value);
        updateVibration();
    }

    /// <summary>
    /// Update the vibration value in the MainManager
    /// </summary>
    private void updateVibration()
    {
        // A slider value of exactly 0 sets vibrationOnOff to true, and any other value, such as
        // 0.5, sets it to false.
        if (m_VibrationSlider.value == 0)
        {
            ZENVOVIK.MainManager.MAIN_MANAGER.vibrationOnOff = true;
        }
        else
        {
            ZENVOVIK.MainManager.MAIN_MANAGER.vibrationOnOff = false;
        }
    }
}
