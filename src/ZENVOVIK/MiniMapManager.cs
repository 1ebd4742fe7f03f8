/*
 * Keeps a top-down minimap centred on the character that MainManager reports as controlled. Awake
 * creates the player arrow and the fog under an "_INDICATORS" container, and each Add…Indicator
 * method creates a coloured marker and appends it, together with its GenericObject, at the same
 * index of two parallel lists. Update refreshes every 0.2 seconds: it moves the arrow, the fog and
 * the camera to the character, then for each marker either parks it far away or places it, clamped
 * to 30 units from the arrow. The minimap camera is enabled only on refresh frames.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZENVOVIK
{
    public class MiniMapManager : MonoBehaviour
    {
        /// <summary>
        /// Singleton reference assigned in Awake.
        /// </summary>
        public static MiniMapManager MINIMAP_MANAGER = null;

        public GameObject MiniMapFogPrefab;
        public GameObject MiniMapArrowPrefab;
        public GameObject MiniMapCarPrefab;
        public GameObject MiniMapPlayerPrefab;
        public GameObject MiniMapPlacePrefab;
        public GameObject MiniMapBoughtPrefab;

        Transform MiniMapCamera;

        /// <summary>
        /// Seconds left until the next refresh; it starts at 0, so the first Update refreshes.
        /// </summary>
        float updateCounter = 0;

        GameObject indicatorsContainer;

        GameObject MiniMapFog;
        GameObject playerIndicator;

        /// <summary>
        /// Parallel to specialObjectList: the Add methods append to both lists together, so index i
        /// pairs a marker with its tracked object.
        /// </summary>
        List<GameObject> specialObjectIndicatorList = new List<GameObject>();
        List<GenericObject> specialObjectList = new List<GenericObject>();

        private void Awake()
        {
            MINIMAP_MANAGER = this;

            indicatorsContainer = BasicFunctions.CreateContainerIfNotExists("_INDICATORS");
            MiniMapCamera = BasicFunctions.GetTransformInChildsByName(transform, "MiniMapCamera");
            // The prefabs are instantiated in Awake, so they must be assigned before the scene
            // starts.
            MiniMapFog = Instantiate(MiniMapFogPrefab);
            MiniMapFog.transform.parent = indicatorsContainer.transform;
            playerIndicator = Instantiate(MiniMapArrowPrefab);
            playerIndicator.transform.parent = indicatorsContainer.transform;
        }

        public void AddSpecialCarIndicator(GenericObject carParent)
        {
            GameObject miniMapSpecialCarIndicator = Instantiate(MiniMapCarPrefab);
            miniMapSpecialCarIndicator.transform.parent = indicatorsContainer.transform;
            // Reading Renderer.material gives this marker its own material copy, so each marker
            // can have its own colour.
            miniMapSpecialCarIndicator.GetComponent<Renderer>().material.color = carParent.indicatorColor;

            specialObjectIndicatorList.Add(miniMapSpecialCarIndicator);
            specialObjectList.Add(carParent);
        }

        public void AddSpecialPlayerIndicator(GenericObject playerParent)
        {
            GameObject miniMapSpecialPlayerIndicator = Instantiate(MiniMapPlayerPrefab);
            miniMapSpecialPlayerIndicator.transform.parent = indicatorsContainer.transform;
            miniMapSpecialPlayerIndicator.GetComponent<Renderer>().material.color = playerParent.indicatorColor;

            specialObjectIndicatorList.Add(miniMapSpecialPlayerIndicator);
            specialObjectList.Add(playerParent);
        }

        public void AddSpecialPlaceIndicator(GenericObject placeParent)
        {
            GameObject miniMapPlaceIndicator = Instantiate(MiniMapPlacePrefab);
            miniMapPlaceIndicator.transform.parent = indicatorsContainer.transform;
            miniMapPlaceIndicator.GetComponent<Renderer>().material.color = placeParent.indicatorColor;

            specialObjectIndicatorList.Add(miniMapPlaceIndicator);
            specialObjectList.Add(placeParent);
        }

        public void AddSpecialBoughtIndicator(GenericObject boughtParent)
        {
            GameObject miniMapBoughtIndicator = Instantiate(MiniMapBoughtPrefab);
            miniMapBoughtIndicator.transform.parent = indicatorsContainer.transform;
            miniMapBoughtIndicator.GetComponent<Renderer>().material.color = boughtParent.indicatorColor;

            specialObjectIndicatorList.Add(miniMapBoughtIndicator);
            specialObjectList.Add(boughtParent);
        }

        // Update is called once per frame
        void Update()
        {
            // Does nothing until MainManager exists, because positions come from its
            // mainCharacter.
            if (MainManager.MAIN_MANAGER)
            {
                if (updateCounter <= 0f)
                {
                    // The minimap camera renders only on refresh frames; at 60 fps the counter
                    // loses about 0.0167 per frame, so about 12 frames pass with the camera off
                    // before the next render.
                    updateCounter = 0.2f;

                    MiniMapCamera.GetComponent<Camera>().enabled = true;

                    Transform mainCharacterTransform = MainManager.MAIN_MANAGER.mainCharacter.transform;

                    playerIndicator.transform.position = new Vector3(mainCharacterTransform.position.x, 350f, mainCharacterTransform.position.z);
                    // Rotated by the character's yaw minus 180 degrees; markers below use the same
                    // rotation.
                    playerIndicator.transform.rotation = Quaternion.Euler(0f, -180f + mainCharacterTransform.eulerAngles.y, 0f);

                    for (int i = 0; i < specialObjectIndicatorList.Count; i++)
                    {
                        bool forcedToOut = false;

                        // The marker of the object the player is currently controlling is hidden.
                        if (MainManager.MAIN_MANAGER.mainCharacter.gameObject == specialObjectList[i].gameObject)
                        {
                            forcedToOut = true;
                        }
                        else if (((specialObjectList[i].IndicatorForcedToDisable)) || ((!specialObjectList[i].indicatorEnabledEvenWithGameObjectDisabled) && (!specialObjectList[i].gameObject.activeSelf)))
                        {
                            forcedToOut = true;
                        }

                        // A forced enable overrides both hide rules above.
                        if (specialObjectList[i].IndicatorForcedToEnable)
                        {
                            forcedToOut = false;
                        }
                        if (forcedToOut)
                        {
                            // Writes the parked position only once rather than on every refresh.
                            if (specialObjectIndicatorList[i].transform.position != BasicDefines.TOO_FAR_POSITION)
                            {
                                specialObjectIndicatorList[i].transform.position = BasicDefines.TOO_FAR_POSITION;
                            }
                        }
                        else
                        {
                            Vector3 pos = new Vector3(specialObjectList[i].transform.position.x, 350f, specialObjectList[i].transform.position.z);

                            // Both points are at height 350, so this is a horizontal distance.
                            float distance = Vector3.Distance(playerIndicator.transform.position, pos);

                            // Far objects are pinned to a 30-unit ring in their direction; an
                            // object 100 units east of the player shows 30 units east.
                            if (distance > 30f)
                            {
                                Vector3 dir = (pos - playerIndicator.transform.position).normalized;

                                pos = playerIndicator.transform.position + 30f * dir;
                            }

                            // Markers sit at 300, below the arrow at 350 and the fog at 380.
                            pos.y = 300f;

                            specialObjectIndicatorList[i].transform.position = pos;
                            specialObjectIndicatorList[i].transform.rotation = Quaternion.Euler(0f, -180f + mainCharacterTransform.eulerAngles.y, 0f);
                        }
                    }

                    Vector3 fogPosition = MiniMapFog.transform.position;
                    fogPosition.y = 380f;

                    fogPosition.x = mainCharacterTransform.position.x;
                    fogPosition.z = mainCharacterTransform.position.z;

                    MiniMapFog.transform.position = fogPosition;

                    Vector3 camPosition = MiniMapCamera.transform.position;
                    camPosition.x = mainCharacterTransform.position.x;
                    camPosition.z = mainCharacterTransform.position.z;

                    MiniMapCamera.transform.position = camPosition;
                    // Pitch 90 looks straight down, and following the character's yaw makes the
                    // map turn with the character.
                    MiniMapCamera.transform.rotation = Quaternion.Euler(90f, mainCharacterTransform.eulerAngles.y, 0f);
                }
                else
                {
                    MiniMapCamera.GetComponent<Camera>().enabled = false;
                }

                // Decremented on every frame, including refresh frames, so the interval is
                // measured from the refresh.
                updateCounter -= Time.deltaTime;
            }
        }
    }
}
