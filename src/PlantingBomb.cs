/*
 * Adds a fixed rotation offset to the chest bone in LateUpdate, after the animator has posed it,
 * so the extra bend shows on top of any animation.
 */
using UnityEngine;

public class PlantingBomb : MonoBehaviour
{
	private Animator m_Animator;
	[SerializeField]
	private Transform m_Target;
	Transform m_Chest;
	[SerializeField]
	private Vector3 m_RotationOffset;
	// Use this for initialization
	void Start ()
	{
		m_Animator=GetComponent<Animator>();
		m_Chest=m_Animator.GetBoneTransform(HumanBodyBones.Chest);
		
	}
	
	void LateUpdate ()
	{
		m_Chest.rotation=m_Chest.rotation*Quaternion. Euler(m_RotationOffset);
	}
}
