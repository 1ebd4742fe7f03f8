/*
 * Sets only the alpha of this object's UI Image, cached in Start, keeping its colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class ImageExtended : MonoBehaviour
	{
		Image image;
		void Start()
		{
			image = GetComponent<Image> ();
		}

		public void SetFading(float f)
		{
			Color c = image.color;
			c.a = f;
			image.color = c;
		}
	}
}
