/*
 * While the mission is working, shows the parking-spot object once the player is driving a car.
 * The spot is hidden again whenever this component is disabled.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class GenericParkVehicle : GenericMission
    {
        [SerializeField]
        private GameObject m_ParkingSpot;

        public GenericParkVehicle()
        {
        }

        /// <summary>
        /// Finish deactivates the mission object, which hides the spot with it.
        /// </summary>
        private void OnDisable()
        {
            m_ParkingSpot.SetActive(false);
        }

        protected override void DoWorkingThings()
        {
            if(MainManager.MAIN_MANAGER.mainCharacter.controllableType != GenericControllable.cControllableType.pedestrian &&
               MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.car &&
               m_ParkingSpot.activeSelf == false)
            {
                m_ParkingSpot.SetActive(true);
            }
        }
    }
}
