/*
 * The direction of a FadeInOut: FadeIn raises the CanvasGroup alpha from 0 to 1, FadeOut lowers
 * it from 1 to 0.
 */
public enum FadeType
{
	FadeIn,
	FadeOut
}
