/*
 * Pins one IK goal of the animated character to a target transform's position and rotation on
 * every IK pass, using one weight for both. OnAnimatorIK only runs when IK Pass is enabled on the
 * animator layer.
 */
using UnityEngine;
using ZENVOVIK;
public class CharacterIK : MonoBehaviour {
    Animator m_Animator;
    [SerializeField] AvatarIKGoal m_AvatarIKGoal;
    [SerializeField] float m_IKWeight;
    [SerializeField] Transform m_IKTarget;


    void Start() {
        m_Animator = GetComponent<Animator>();
    }

    void OnAnimatorIK() {
        m_Animator.SetIKPositionWeight(m_AvatarIKGoal, m_IKWeight);
        m_Animator.SetIKPosition(m_AvatarIKGoal, m_IKTarget.position);
        m_Animator.SetIKRotationWeight(m_AvatarIKGoal, m_IKWeight);
        m_Animator.SetIKRotation(m_AvatarIKGoal, m_IKTarget.rotation);
    }
}
