// Stand-in for the EasyTween UI tween asset (EasyTween and UITween.AnimationParts,
// UITween.PositionPropetiesAnim). Nothing is animated: OpenCloseObjectAnimation switches the
// object at once between open (this gameObject active) and closed (inactive) and flips
// animationParts.ObjectState. A new tween starts CLOSE, so the first call opens.
using UnityEngine;
using UITween;

public class EasyTween : MonoBehaviour
{
    public AnimationParts animationParts = new AnimationParts();

    public void OpenCloseObjectAnimation()
    {
        if (animationParts == null)
        {
            animationParts = new AnimationParts();
        }
        bool opening = animationParts.ObjectState == AnimationParts.State.CLOSE;
        animationParts.ObjectState = opening ? AnimationParts.State.OPEN : AnimationParts.State.CLOSE;
        gameObject.SetActive(opening);
    }
}

namespace UITween
{
    [System.Serializable]
    public class AnimationParts
    {
        public enum State
        {
            OPEN,
            CLOSE
        }

        public State ObjectState = State.CLOSE;
        public PositionPropetiesAnim PositionPropetiesAnim = new PositionPropetiesAnim();
    }

    [System.Serializable]
    public class PositionPropetiesAnim
    {
        public Vector3 StartPos;
    }
}
