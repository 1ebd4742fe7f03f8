/*
 * Flashes a blood overlay whose peak opacity depends on the player's remaining life. ShowBlood
 * activates the object and restarts a coroutine. The coroutine raises the CanvasGroup alpha to
 * that peak, holds it briefly, fades it back to zero, and then deactivates the object. The
 * player's Pedestrian is found once in Awake by its tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZENVOVIK;

public class BloodController : MonoBehaviour
{
    private CanvasGroup m_CanvasGroup;

    [SerializeField]
    private float m_AlphaSpeed;

    private Pedestrian m_Player;

    private void Awake()
    {
        m_CanvasGroup = GetComponent<CanvasGroup>();
        // Requires exactly one object with the player tag, and it must carry a Pedestrian, when
        // this component wakes.
        m_Player = GameObject.FindGameObjectWithTag(Tag.PLAYER).GetComponent<Pedestrian>();
    }

    private void OnEnable()
    {
        // Alpha starts at zero only when the object goes from inactive to active. A repeat
        // ShowBlood while the overlay is still visible continues from the current alpha.
        m_CanvasGroup.alpha = 0;
    }

    public void ShowBlood()
    {
        // Stopping the running fade first keeps two coroutines from pushing alpha in opposite
        // directions.
        StopAllCoroutines();
        // Activation must come before StartCoroutine, because Unity cannot start a coroutine on an
        // inactive GameObject.
        gameObject.SetActive(true);
        StartCoroutine(WaitAndDecreaseAlpha(.1f));
    }

    private IEnumerator WaitAndDecreaseAlpha(float waitTime)
    {
        float alpha = 0;
        // With more than 50 life the peak is capped at 0.5. Otherwise it rises as life falls: 20
        // life gives 1 - 0.2 = 0.8, and 0 life gives a fully opaque overlay.
        if (m_Player.life > 50)
        {
            alpha = 0.5f;
        }
        else
        { 
            alpha = 1 - (m_Player.life / 100f);
        }

        while (m_CanvasGroup.alpha < alpha)
        {
            m_CanvasGroup.alpha += m_AlphaSpeed * Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact peak because the last frame's step can overshoot it. If alpha was
        // already above the peak, this lowers it.
        m_CanvasGroup.alpha = alpha;
        yield return new WaitForSeconds(waitTime);

        while (m_CanvasGroup.alpha > 0)
        {
            m_CanvasGroup.alpha -= m_AlphaSpeed * Time.deltaTime;
            yield return null;
        }
        m_CanvasGroup.alpha = 0;

        // Hiding the object at zero alpha means the next ShowBlood passes through OnEnable and
        // starts again from transparent.
        gameObject.SetActive(false);

    }
}
