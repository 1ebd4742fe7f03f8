// Stand-in for the EasyTween UI tween asset (EasyTween and UITween.AnimationParts,
// UITween.PositionPropetiesAnim). Nothing is animated: OpenCloseObjectAnimation switches the
// object at once between open (this gameObject active) and closed (inactive) and flips
// animationParts.ObjectState. A new tween starts CLOSE, so the first call opens. Once opened, when
// the open animation's time (1 s) has passed, it raises animationParts.IntroEvents once: the
// end-of-open-animation event a scene wires.
using UnityEngine;
using UnityEngine.Events;
using UITween;

public class EasyTween : MonoBehaviour
{
    const float OpenAnimationTime = 1f;

    public AnimationParts animationParts = new AnimationParts();
    float m_OpenTimeLeft;

    public void OpenCloseObjectAnimation()
    {
        if (animationParts == null)
        {
            animationParts = new AnimationParts();
        }
        bool opening = animationParts.ObjectState == AnimationParts.State.CLOSE;
        animationParts.ObjectState = opening ? AnimationParts.State.OPEN : AnimationParts.State.CLOSE;
        gameObject.SetActive(opening);
        m_OpenTimeLeft = opening ? OpenAnimationTime : 0f;
    }

    void Update()
    {
        if (m_OpenTimeLeft <= 0f) return;
        m_OpenTimeLeft -= Time.deltaTime;
        if (m_OpenTimeLeft <= 0f) animationParts.IntroEvents.Invoke();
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
        public UnityEvent IntroEvents = new UnityEvent();
        public PositionPropetiesAnim PositionPropetiesAnim = new PositionPropetiesAnim();
    }

    [System.Serializable]
    public class PositionPropetiesAnim
    {
        public Vector3 StartPos;
    }
}
