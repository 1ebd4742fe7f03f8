/*
 * Drives the alpha of an Image or RawImage each frame from a fading value between 0 and 1. When
 * scaleAnimation is on, it also scales the image along a spline built from scaleAnimationRange.
 * Start reads the component and its base scale. Callers change fading through the set, increase
 * and decrease methods and replay the scale effect with RestartScaleAnimation, while Update
 * applies both.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ZENVOVIK
{
	public class CartoonImage2D : MonoBehaviour
	{
        public bool scaleAnimation = false;
        public Vector2 scaleAnimationRange = new Vector2(0.5f, 1.5f);
        public float scaleAnimationSpeed = 2000;



		private Image imageComponent;
        private RawImage rawImageComponent;
		private Vector3 baseScale = Vector3.zero;
		private float fading = 1;




        /// <summary>
        /// Some functions
        /// </summary>
        private GenericSplineFunction scaleSpline = null;


		
		// Use this for initialization
		void Start ()
		{
			imageComponent = GetComponent<Image>();
            if (imageComponent)
            {
                baseScale = imageComponent.rectTransform.localScale;
            }

            rawImageComponent = GetComponent<RawImage>();
            // If both an Image and a RawImage are present, the RawImage scale is the one kept as
            // base.
            if (rawImageComponent)
            {
                baseScale = rawImageComponent.rectTransform.localScale;
            }
		}
		
		public Image GetImageComponent()
		{
			return imageComponent;
		}
		
		public void SetFading(float f)
		{
			fading = f;
		}
		
		public float GetFading()
		{
			return fading;
		}
		
		/// <summary>
		/// Clamped at 1, so a fading of 0.8 plus 0.5 ends at 1.
		/// </summary>
		public void IncreaseFading(float f)
		{
			fading += f;
			
			if(fading >=1)
			{
				fading = 1;
			}
		}
		
		/// <summary>
		/// Clamped at 0, so a fading of 0.3 minus 0.5 ends at 0.
		/// </summary>
		public void DecreaseFading(float f)
		{
			fading -= f;
			
			if(fading <=0)
			{
				fading = 0;
			}
		}


        private void CreateScaleAnimationSpline()
        {
            // Built only once, so changing scaleAnimationRange after the first build has no effect
            // on the curve.
            if (scaleSpline == null)
            {
                scaleSpline = new GenericSplineFunction();

                scaleSpline.AddPoint(scaleAnimationRange.x * Vector3.one);
                scaleSpline.AddPoint(scaleAnimationRange.y * Vector3.one);
                scaleSpline.AddPoint(Vector3.one, true);

                scaleSpline.ForceEnd();
            }
        }

        public void RestartScaleAnimation()
        {
            if (scaleAnimation)
            {
                CreateScaleAnimationSpline();
                scaleSpline.Restart();
            }
        }
		
		// Update is called once per frame
		void Update ()
		{
			
			if(imageComponent)
			{
				Color color = imageComponent.color;
				// Alpha is overwritten from fading every frame, so alpha set on the image
				// elsewhere does not last.
				color.a = fading;

				imageComponent.color = color;


                if (scaleAnimation)
                {
                    CreateScaleAnimationSpline();
                    // Advances by speed times frame time, e.g. 2000 × 0.02 = 40 per frame; x and y
                    // follow the spline times the base scale, and z is forced to 1.
                    scaleSpline.UpdateUntilEnd(scaleAnimationSpeed * Time.deltaTime);

                    imageComponent.rectTransform.localScale = new Vector3(scaleSpline.GetActualPoint().x * baseScale.x,
                        scaleSpline.GetActualPoint().y * baseScale.y, 1);
                }
			}
			
			if(rawImageComponent)
			{
				Color color = rawImageComponent.color;
				color.a = fading;

                rawImageComponent.color = color;

                if (scaleAnimation)
                {
                    CreateScaleAnimationSpline();
                    scaleSpline.UpdateUntilEnd(scaleAnimationSpeed * Time.deltaTime);

                    rawImageComponent.rectTransform.localScale = new Vector3(scaleSpline.GetActualPoint().x * baseScale.x,
                        scaleSpline.GetActualPoint().y * baseScale.y, 1);
                }
			}
		}
	}
}
