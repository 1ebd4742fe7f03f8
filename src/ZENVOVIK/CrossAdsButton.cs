/*
 * Shows a downloaded promo image on this object's RawImage. A coroutine fetches a '#'-separated
 * text record from baseUrl, builds a store link from its first field and loads the image named by
 * its third. A failed text request, a short or empty record, or a missing RawImage deactivates the
 * whole object, and the image is only shown once a texture has arrived.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace ZENVOVIK
{
    public class CrossAdsButton : MonoBehaviour
    {
        RawImage rawImageComponent;
        WWW wwwText;
        WWW wwwImage;

           public string baseUrl = "http://crosslinks.example/files/crosslink.php";
        string targetUrl = string.Empty;
        string imageUrl = string.Empty;

        void Awake()
        {
            // The image stays hidden while the downloads run; Start turns it back on only when it
            // has a texture to assign.
            rawImageComponent = GetComponent<RawImage>();
            rawImageComponent.enabled = false;
        }

        IEnumerator Start()
        {
            wwwText = new WWW(baseUrl);
            yield return wwwText;
            if (wwwText.error != null)
            {
                Debug.Log("There was an error loading the text URL: " + wwwText.error);
                gameObject.SetActive(false);
            }
            else if (wwwText.text != null)
            {
                // A reply such as "a#b#c" splits into three fields, and the second field is never
                // read; a reply with fewer than three fields hides the button.
                string[] arr = wwwText.text.Split('#');
                if (arr.Length >= 3)
                {
                    targetUrl = "market://details?id=" + arr[0];
                    imageUrl = arr[2];
                    wwwImage = new WWW(imageUrl);
                    yield return wwwImage;
                    if (wwwImage.error != null)
                    {
                        Debug.Log("There was an error loading the image URL: " + wwwImage.error);
                        gameObject.SetActive(false);
                    }

                    if (wwwText != null && wwwImage != null)
                    {
                        if (rawImageComponent)
                        {
                            // The texture is assigned only once the image request reports done,
                            // and that same step re-enables the RawImage.
                            if (wwwImage.isDone)
                            {
                                rawImageComponent.enabled = true;
                                rawImageComponent.texture = wwwImage.texture;
                            }
                        }
                        else
                            gameObject.SetActive(false);
                    }
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
                gameObject.SetActive(false);
        }


        public void OnClick()
        {
            Application.OpenURL(targetUrl);
        }
    }
}
