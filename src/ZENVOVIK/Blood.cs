/*
 * Shows a blood effect for about 0.4 seconds: Show activates it and resets the timer, and Update
 * counts down by frame time and deactivates it once the timer reaches zero. Calling Show while it
 * is visible restarts the full duration.
 */
using UnityEngine;

namespace ZENVOVIK{
    public class Blood : MonoBehaviour
    {
        float counterBeforeDisableBlood = 0.4f;


        public void Show()
        {
            gameObject.SetActive(true);
            counterBeforeDisableBlood = 0.4f;
        }

        // Update is called once per frame
        void Update()
        {
            if (counterBeforeDisableBlood <= 0)
            {
                gameObject.SetActive(false);
            }
            counterBeforeDisableBlood -= Time.deltaTime;
        }
    }
}
