/*
 * Counts frames over windows of m_refreshTime seconds and draws the resulting average rate on
 * screen with IMGUI.
 */
using UnityEngine;


namespace ZENVOVIK
{
	public class FPSDisplay : MonoBehaviour
	{
        public float m_refreshTime = 0.5f;

		private int m_frameCounter = 0;
        private float m_timeCounter = 0.0f;
        private float m_lastFramerate = 0.0f;

		private GUIStyle style;
		
		void Start ()
		{
			style = new GUIStyle();
			style.normal.textColor = Color.black;
		}
		
		void OnGUI ()
		{


			// Show the FPS
			style.fontSize = (4 * Screen.height*2/100);
			// The font size is 8% of screen height in integer math, e.g. a height of 1080 gives
			// 86.
			GUI.Label(new Rect(150, 0, 200, 200), ((int)m_lastFramerate).ToString(),style);
		}

        void Update ()
		{
		
            // E.g. 30 frames over 0.5 s gives 60; the frame that computes the rate is not itself
            // counted.
            if( m_timeCounter < m_refreshTime )
            {
                m_timeCounter += Time.deltaTime;
                m_frameCounter++;
            }
            else
            {
                //This code will break if you set your m_refreshTime to 0, which makes no sense.
                m_lastFramerate = m_frameCounter/m_timeCounter;

                m_frameCounter = 0;
                m_timeCounter = 0.0f;
            }
		}
	}
}
