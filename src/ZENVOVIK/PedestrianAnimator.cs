/*
 * Connects a pedestrian's humanoid Animator to gameplay. The parent Pedestrian is found in Awake,
 * along with the chest bone. UpdateInteraction tilts the chest by a fixed offset while planting a
 * timer bomb. PerformAction and EnableObject take integer action ids and map them to ActionType:
 * throwing a grenade if stock allows, flagging the bomb to be placed, or showing the bomb object.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class PedestrianAnimator : MonoBehaviour
    {
        private Pedestrian m_MainPedestrian;

        private Animator m_Animator;

        private Transform m_Chest;

        [SerializeField]
        private Vector3 m_ChestOffset;

        [SerializeField]
        private TimerBomb m_TimerBomb;

        private void Awake()
        {
            // Assumes this object is a direct child of the Pedestrian, with the Animator on this
            // object.
            m_MainPedestrian = transform.parent.GetComponent<Pedestrian>();
            m_Animator = GetComponent<Animator>();
            // The Animator must use a humanoid avatar, because the chest is looked up as a
            // humanoid bone.
            m_Chest = m_Animator.GetBoneTransform(HumanBodyBones.Chest);
        }

        public void UpdateInteraction(InteractionType interactionType)
        {
            switch (interactionType)
            {
                case InteractionType.PlantTimerBomb:
                    // The offset is multiplied onto the current rotation, so it stacks with each
                    // call unless the animator has set the pose again in between.
                    m_Chest.rotation = m_Chest.rotation * Quaternion.Euler(m_ChestOffset);
                    break;
            }
        }

        public void PerformAction(int actionId)
        {
            // The integer is cast straight to ActionType, so ids must match that enum's values.
            // Unmatched ids do nothing.
            switch ((ActionType)actionId)
            {
                case ActionType.ThrowGrenade:
                    if (MainManager.MAIN_MANAGER.weaponM.GrenadeStock())
                    {
                        m_MainPedestrian.CurrentWeapon.ShootNow();
                    }
                    else
                    {
                        Debug.Log("Grenade is out of stock <--> plz buy as soon as posible");
                        // With no grenade in stock, the weapon is marked as no longer in use
                        // instead of firing.
                        m_MainPedestrian.CurrentWeapon.inUse = false;
                    }
                    break;
                case ActionType.PlantTimerBomb:
                    m_TimerBomb.placeBomb = true;
                    break;
            }
        }

        public void EnableObject(int actionId)
        {
            switch ((ActionType)actionId)
            {
                case ActionType.PlantTimerBomb:
                    m_TimerBomb.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
