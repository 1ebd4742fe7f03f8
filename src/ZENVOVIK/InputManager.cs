/*
 * Drives the in-game touch interface: it finds named UI children once at start, then each frame
 * shows the control set that matches the main character's control type, mirrors cash and health,
 * and turns button presses into pause, store, purchase, ad and scene-change actions. Pause and
 * store screens are run by UpdatePauseMode and UpdateStoreMode whenever the SceneConnector pause
 * flags are set, and they share a buy helper that deducts saved cash. Weapon and property buttons
 * are found by numbered names, and their list positions double as indices into the saved unlock
 * arrays. Video rewards come back through a StreamVideo event subscribed while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;
using StuckPixel;

namespace ZENVOVIK{
public class InputManager : MonoBehaviour {

/// <summary>
/// Assigned in Start, so it stays null until the first Start runs and then points at the most
/// recent instance to start.
/// </summary>
public static InputManager INPUT_MANAGER = null;
public static float BULLET_TIME_COUNTER = 0;

/// <summary>
/// Reset to false in Start and cleared again, together with SceneConnector.SPECIAL_PAUSE, when
/// RemoveMissionTextButton is pressed.
/// </summary>
public static bool MISSION_TEXT_FORCED = false;
                     
Transform StoreBG;
Transform CarButtons;
Transform AirButtons;
Transform WaterButtons;
Transform HumanButtons;
Transform AnimalButtons;
Transform MobileJoystick;
Transform cycleButtons;
Transform PadBG;
Transform Crosshair;
/// <summary>
/// Parallel to weaponLockedList: entry i is the button named WeaponButton_(i+1), and the same i
/// indexes the saved weapon unlock array and the weapon prefab's children.
/// </summary>
List<RectTransform> weaponButtonList = new List<RectTransform>();
List<RectTransform> weaponLockedList = new List<RectTransform>();
Transform ShootButton;
Transform ChangeWeapon;
Transform LightSirenButton;

/// <summary>
/// Stays 0 until a weapon button is tapped, so the pause screen starts out describing the first
/// weapon.
/// </summary>
int selectedWeaponIndex = 0;
RectTransform Weapon_selector;
RectTransform UnlockButton;
Text SeletecWeaponNameText;
Text SeletecWeaponDescriptionText;
Text SeletecWeaponPrice;
Text PauseInformationText;
float FirstExplanationBGCounter = 1;

/// <summary>
/// Seconds left for a red message set by ShowSpecialPauseInformationText; while it is above zero,
/// the cash and life summary is not written.
/// </summary>
float specialPauseInformationTextCounter = 0;
/// <summary>
/// Fractional count of description characters revealed so far; it is reset to zero whenever a
/// different weapon is tapped.
/// </summary>
float numberOfDescriptionCharsToShowInPause = 0;

/// <summary>
/// Paired with the unsubscribe in OnDisable, so video rewards only reach this component while it is
/// enabled.
/// </summary>
void OnEnable(){

StreamVideo.OnVideoFinished += OnVideoAdFinished;

}

void OnDisable(){

StreamVideo.OnVideoFinished -= OnVideoAdFinished;


}

//store
ImageExtended CustomOutfitButton; 
ImageExtended DatingButton; 
ImageExtended PropertiesButton; 
ImageExtended CarsButton;
/// <summary>
/// False after a tab change, so every property button is dimmed and the description reads "NOTHING
/// SELECTED" until a property is tapped.
/// </summary>
bool somethingSelected = false;
Transform Properties;
/// <summary>
/// Tab index 0 to 3, in the order outfit, dating, properties, cars; it selects both the highlighted
/// tab button and the horizontal offset of the Properties panel.
/// </summary>
int storeTabIndex=0;
int selectedPropertyIndex=0;
RectTransform Store_selector;
RectTransform StoreUnlockButton;
Text SeletecStoreNameText;
Text SeletecStoreDescriptionText;
Text SeletecStorePrice;
Text StoreInformationText;
Text SelectedOutfitText;
float specialStoreInformationTextCounter = 0;
float numberOfDescriptionCharsToShowInStore = 0;
Text TotalCashText;

List<RectTransform> storeButtonList = new List<RectTransform>();
List<RectTransform> storeLockedList = new List<RectTransform>();

Slider healthSlider;

[SerializeField]
InteractiveButton m_InteractiveButton;

public GameObject goToDanceBarButton;

/// <summary>
/// The lookups below run before LoadPauseMode and LoadStoreMode. Apart from the null-checked ones,
/// each named child must exist, since GetComponent is called on the result or the transform is used
/// later without a check.
/// </summary>
void Start(){

INPUT_MANAGER = this;
MISSION_TEXT_FORCED = false;
SceneConnector.PAUSE_MODE = false;
ConfigSaver.LoadIfNotExists();

            StoreBG = BasicFunctions.GetTransformInChildsByName(transform, "StoreBG");
            CarButtons = BasicFunctions.GetTransformInChildsByName(transform, "CarButtons");
            AirButtons = BasicFunctions.GetTransformInChildsByName(transform, "AirButtons");
            WaterButtons = BasicFunctions.GetTransformInChildsByName(transform, "WaterButtons");
            HumanButtons = BasicFunctions.GetTransformInChildsByName(transform, "HumanButtons");
            AnimalButtons = BasicFunctions.GetTransformInChildsByName(transform, "AnimalButtons");
            MobileJoystick = BasicFunctions.GetTransformInChildsByName(transform, "Joystick");
            cycleButtons = BasicFunctions.GetTransformInChildsByName(transform, "CycleButtons");
            PadBG = BasicFunctions.GetTransformInChildsByName(transform, "PadBG");
            Crosshair = BasicFunctions.GetTransformInChildsByName(transform, "Crosshair");
            ShootButton = BasicFunctions.GetTransformInChildsByName(transform, "ShootButton");
            ChangeWeapon = BasicFunctions.GetTransformInChildsByName(transform, "ChangeWeapon");
            LightSirenButton = BasicFunctions.GetTransformInChildsByName(transform, "LightSirenButton");
            TotalCashText = BasicFunctions.GetTransformInChildsByName(transform, "TotalCashText").GetComponent<Text>();
            healthSlider = BasicFunctions.GetTransformInChildsByName(transform, "HealthSlider").GetComponent<Slider>();
            

            // AnimalButtons and StoreBG are optional in the scene and are checked first;
            // AirButtons and WaterButtons are assumed present.
            if(AnimalButtons){AnimalButtons.localPosition=Vector3.zero;}
            AirButtons.localPosition=Vector3.zero;
            WaterButtons.localPosition=Vector3.zero;
            if(StoreBG){
              StoreBG.localPosition=Vector3.zero;
            }

            LoadPauseMode();
            LoadStoreMode();
}

public void ShowMissionInformationText(string text,float time){

}

public void ShowGenericInformation(string text,float time){

Debug.Log("ShowGenericInformation : "+text);

}

/// <summary>
/// Only logs the text; the time argument is not used.
/// </summary>
public void ShowSpecialInformation(string text,float time){
Debug.Log("ShowSpecialInformation : "+text);
}

bool removeFirstExplanationButton;

/// <summary>
/// These three values are written only by the slider callbacks near the end of the class.
/// </summary>
[HideInInspector]
public float upwardVelocity;
[HideInInspector]
public float forwardVelocity;
[HideInInspector]
public float backwardVelocity;  


public void ShowMissionText(string text,float time){
  Debug.Log("ShowMissionText : "+text);
}


void LoadPauseMode(){

            // Collects WeaponButton_1, WeaponButton_2 and so on until a name is missing. For
            // example, with three buttons it looks for WeaponButton_4, finds nothing and stops, so
            // numbering must have no gaps. Each button also needs a child named Locked.
            while(true)
            {
                int crtWeaponButtonListCount = weaponButtonList.Count;

                Transform gm = BasicFunctions.GetTransformInChildsByName(transform, "WeaponButton_" + (crtWeaponButtonListCount + 1).ToString());

                if (gm)
                {
                    weaponButtonList.Add(gm.GetComponent<RectTransform>());
                    weaponLockedList.Add(BasicFunctions.GetTransformInChildsByName(gm, "Locked").GetComponent<RectTransform>());
                }
                else
                {
                    break;
                }

            }

            UnlockButton = BasicFunctions.GetTransformInChildsByName(transform, "UnlockButton").GetComponent<RectTransform>();
            Weapon_selector = BasicFunctions.GetTransformInChildsByName(transform, "Weapon_selector").GetComponent<RectTransform>();
            SeletecWeaponNameText = BasicFunctions.GetTransformInChildsByName(transform, "SeletecWeaponNameText").GetComponent<Text>();
            SeletecWeaponDescriptionText = BasicFunctions.GetTransformInChildsByName(transform, "SeletecWeaponDescriptionText").GetComponent<Text>();
            SeletecWeaponPrice = BasicFunctions.GetTransformInChildsByName(transform, "SeletecWeaponPrice").GetComponent<Text>();
            PauseInformationText = BasicFunctions.GetTransformInChildsByName(transform, "PauseInformationText").GetComponent<Text>();


}


void LoadStoreMode(){
// Nothing is collected when there is no StoreBG, which leaves the store lists empty and the store
// text fields null.
if (StoreBG) {
            while(true)
            {
                int crtStoreButtonListCount = storeButtonList.Count;

                // Same numbered search as the weapon loop, using PropertyButton_1,
                // PropertyButton_2 and so on.
                Transform gm = BasicFunctions.GetTransformInChildsByName(transform, "PropertyButton_" + (crtStoreButtonListCount + 1).ToString());

                if (gm)
                {
                    storeButtonList.Add(gm.GetComponent<RectTransform>());
                    storeLockedList.Add(BasicFunctions.GetTransformInChildsByName(gm, "Locked").GetComponent<RectTransform>());
                }
                else
                {
                    break;
                }

            }

 CustomOutfitButton=BasicFunctions.GetTransformInChildsByName (transform, "CustomOutfitButton").GetComponent<ImageExtended> ();
 DatingButton=BasicFunctions.GetTransformInChildsByName (transform, "DatingButton").GetComponent<ImageExtended> ();
 PropertiesButton=BasicFunctions.GetTransformInChildsByName (transform, "PropertiesButton").GetComponent<ImageExtended> ();
 CarsButton=BasicFunctions.GetTransformInChildsByName (transform, "CarsButton").GetComponent<ImageExtended> ();
 Properties=BasicFunctions.GetTransformInChildsByName (transform, "Properties");
 StoreUnlockButton=BasicFunctions.GetTransformInChildsByName (transform, "StoreUnlockButton").GetComponent<RectTransform> ();
 Store_selector=BasicFunctions.GetTransformInChildsByName (transform, "Store_selector").GetComponent<RectTransform> ();
 SeletecStoreNameText=BasicFunctions.GetTransformInChildsByName (transform, "SeletecStoreNameText").GetComponent<Text> ();
 SeletecStoreDescriptionText=BasicFunctions.GetTransformInChildsByName (transform, "SeletecStoreDescriptionText").GetComponent<Text> ();
 SeletecStorePrice=BasicFunctions.GetTransformInChildsByName (transform, "SeletecStorePrice").GetComponent<Text> ();
 StoreInformationText=BasicFunctions.GetTransformInChildsByName (transform, "StoreInformationText").GetComponent<Text> ();
 SelectedOutfitText=BasicFunctions.GetTransformInChildsByName (transform, "SelectedOutfitText").GetComponent<Text> ();

}



}


/// <summary>
/// Guarded by StoreBG because StoreInformationText is only looked up when StoreBG exists.
/// </summary>
public void ShowSpecialStoreInformationText(string text,float time){
  if(StoreBG){
  StoreInformationText.text = text;
  specialStoreInformationTextCounter = time;
  }
}

public void ShowSpecialPauseInformationText(string text,float time){
  PauseInformationText.text = text;
  // The red text stays up for `time` seconds. UpdatePauseMode lowers the counter each frame and
  // restores the white summary once it reaches zero.
  specialPauseInformationTextCounter = time;
}

/// <summary>
/// A price equal to the cash is allowed: with 500 cash, a price of 500 returns true.
/// </summary>
bool WeCanPay(int price){
return (price<=ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
}

/// <summary>
/// Deducts the price from the saved cash only when it can be paid; otherwise it shows a red
/// shortage message on the store or pause screen and returns false. Callers set their unlock flags
/// and save only on true.
/// </summary>
bool BuySomething(int price,bool fromStore){

if(WeCanPay(price)){
  ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash-=price;
  return true;
}else{
  if(fromStore){
 ShowSpecialStoreInformationText("You don't have\nenough money!",1.5f); 
  }else{
 ShowSpecialPauseInformationText("You don't have\nenough money!",1.5f); 
}
  return false;
}

}

void UpdateStoreMode(){
if (StoreBG) {

  // The else-if chain handles at most one tab press per frame, and any tab press clears the
  // current selection.
  if(CrossPlatformInputManager.GetButtonDown("CustomOutfitButton")){
   storeTabIndex=0;
   somethingSelected=false;
  }else
  if(CrossPlatformInputManager.GetButtonDown("DatingButton")){
   storeTabIndex=1;
   somethingSelected=false;
  }else
  if(CrossPlatformInputManager.GetButtonDown("PropertiesButton")){
   storeTabIndex=2;
   somethingSelected=false;
  }else
  if(CrossPlatformInputManager.GetButtonDown("CarsButton")){
   storeTabIndex=3;
   somethingSelected=false;
  }


  // Slides the panel one page per tab: tab 2 puts it at x = -2132 in local units.
  Properties.transform.localPosition = new Vector3( -1066*storeTabIndex,0,0 );

  // The active tab button is drawn at full opacity and the rest at 0.35.
  if(storeTabIndex==0){
    CustomOutfitButton.SetFading(1);
  }else{
    CustomOutfitButton.SetFading(0.35f);
  }

  if(storeTabIndex==1){
    DatingButton.SetFading(1);
  }else{
    DatingButton.SetFading(0.35f);
  }

  if(storeTabIndex==2){
    PropertiesButton.SetFading(1);
  }else{
    PropertiesButton.SetFading(0.35f);
  }

  if(storeTabIndex==3){
    CarsButton.SetFading(1);
  }else{
    CarsButton.SetFading(0.35f);
  }

  // When a property is selected, only its button is at full opacity; with no selection, every
  // button is dimmed.
  for(int i=0;i<storeButtonList.Count;i++){
  GenericProperty pr = storeButtonList[i].GetComponent<GenericProperty>();
  
  if(somethingSelected){
    if(i==selectedPropertyIndex){
      pr.SetFading(1);
    }else{
      pr.SetFading(0.35f);
    }
  }else{
    pr.SetFading(0.35f);
  }


  }

  CartoonImage2D si = Store_selector.GetComponent<CartoonImage2D>();

    // Refreshes each lock icon from the saved unlock array, with 0 meaning locked. The break on a
    // tap stops the loop, so icons past the tapped index are refreshed on the next frame.
    for(int i=0;i<storeButtonList.Count;i++)
    {
      storeLockedList[i].gameObject.SetActive(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[i]==0);
      if(CrossPlatformInputManager.GetButtonDown("PropertyButton_"+(i+1).ToString()))
      {
       numberOfDescriptionCharsToShowInStore=0;
       selectedPropertyIndex=i;
       somethingSelected=true;
       break;
      }
    }



  // Indexes the list without a bounds check, so the store expects at least one PropertyButton_
  // child.
  GenericProperty pgs = storeButtonList[selectedPropertyIndex].GetComponent<GenericProperty>();

  // The selector is deactivated every store frame and then moved onto the selected button.
  Store_selector.gameObject.SetActive(false);

  Store_selector.position = storeButtonList[selectedPropertyIndex].position;
  Store_selector.localScale = storeButtonList[selectedPropertyIndex].localScale;

  si.SetFading(1);

  // The buy button appears only when a property is selected and that property is still locked.
  StoreUnlockButton.gameObject.SetActive(somethingSelected&&ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[selectedPropertyIndex]==0);

  if(somethingSelected){
        SeletecStoreNameText.text = pgs.fullName;

        string fullTextOfDescription = pgs.DescriptionText;

        // The reveal grows by 40 characters per second of fixed timestep. With a fixedDeltaTime of
        // 0.02 that is 0.8 characters per frame, and it is capped at Length - 1.
        numberOfDescriptionCharsToShowInStore += 40*Time.fixedDeltaTime;

        if(numberOfDescriptionCharsToShowInStore>=fullTextOfDescription.Length-1){
        numberOfDescriptionCharsToShowInStore=fullTextOfDescription.Length-1;
        }

        // MainDefines.INSTANT_DESCRIPTIONS jumps straight to the cap instead of the gradual
        // reveal.
        if(MainDefines.INSTANT_DESCRIPTIONS){
          numberOfDescriptionCharsToShowInStore=fullTextOfDescription.Length-1;
        }

        string subtring = fullTextOfDescription.Substring(0, (int) (numberOfDescriptionCharsToShowInStore));
        SeletecStoreDescriptionText.text = subtring;
        SeletecStorePrice.text = pgs.price.ToString()+"$";
        SeletecStorePrice.gameObject.SetActive(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[selectedPropertyIndex]==0);
  }else{
     SeletecStoreNameText.text = string.Empty;
     SeletecStoreDescriptionText.text = "NOTHING SELECTED";
     SeletecStorePrice.text = string.Empty;
  }


 // With no red message active, the text goes back to white and shows the saved cash.
 if(specialStoreInformationTextCounter<=0){


StoreInformationText.color=Color.white;

int crtTotalCash = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;

StoreInformationText.text = "CASH: "+crtTotalCash.ToString()+"$\n";

  }else{
StoreInformationText.color=Color.red;

  }


specialStoreInformationTextCounter -= Time.fixedDeltaTime;

  // On a successful purchase, the property's unlock flag becomes 1 and the config is saved. On
  // failure, BuySomething has already shown the red message.
  if(CrossPlatformInputManager.GetButtonDown("StoreUnlockButton")){
   Debug.Log("StoreUnlockButton");

   if(BuySomething(pgs.price,true)){
     ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[selectedPropertyIndex]=1;
     ConfigSaver.CONFIG_SAVER.SaveConfig();
   }

  }else if(CrossPlatformInputManager.GetButtonDown("StoreWatchOneVideoButton")){
   Debug.Log("StoreWatchOneVideoButton");

   // Queues one video and sets the per-video reward. Update then plays queued videos on later
   // frames while leftVideosToSee is above zero.
   ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee += 1;
   ConfigSaver.CONFIG_SAVER.parameters.cashToGiveForEveryVideo = VideoAdReward.video_Ad_Reward;

  ConfigSaver.CONFIG_SAVER.SaveConfig();

  }else if(CrossPlatformInputManager.GetButtonDown("StoreWatchTwoVideosButton")){
   Debug.Log("StoreWatchOneVideoButton");

   ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee += 2;
   // Queues two videos with a fixed reward of 2500 for each.
   ConfigSaver.CONFIG_SAVER.parameters.cashToGiveForEveryVideo = 2500;   

  ConfigSaver.CONFIG_SAVER.SaveConfig();
  }

  if(OutfitManager.OUTFIT_MANAGER){
    if(CrossPlatformInputManager.GetButtonDown("ChangeOutfitButton")){
      OutfitManager.OUTFIT_MANAGER.ChangeOutfit();
    }

    // Only indices 0 to 3 have labels; any other index leaves the previous text in place.
    switch(OutfitManager.OUTFIT_MANAGER.OutfitIndex){
      case 0: SelectedOutfitText.text = "GENERIC"; break;
      case 1: SelectedOutfitText.text = "YAKUZA"; break;
      case 2: SelectedOutfitText.text = "DRAKE"; break;
      case 3: SelectedOutfitText.text = "COMMANDO"; break;
    }


  }


  if(CrossPlatformInputManager.GetButtonDown("StoreContinueButton")){

   SceneConnector.STORE_PAUSE=false;

  }

  // Clears the store flag before requesting level 1 with a 2 second argument. The flag is cleared
  // even when no SceneConnector exists.
  if(CrossPlatformInputManager.GetButtonDown("StoreBackButton"))
  {
    SceneConnector.STORE_PAUSE=false;
    if(SceneConnector.SCENE_CONNECTOR){
     SceneConnector.SCENE_CONNECTOR.GoToLevel(1,2f);
    }else{
    Debug.Log("NOTE: NO SCENE_CONNECTOR");
    }
  }

}

}


/// <summary>
/// Runs only while both the weapon manager and the main pedestrian exist. Weapon i is described by
/// child i of weaponsPrefab, so that child order must match the button numbering.
/// </summary>
void UpdatePauseMode(){
if (WeaponManager.WEAPON_MANAGER&&Pedestrian.MAIN_PEDESTRIAN) {



    CartoonImage2D si = Weapon_selector.GetComponent<CartoonImage2D>();

    // Same lock-icon refresh and tap selection as the store loop, but against the weapon unlock
    // array.
    for(int i=0;i<weaponButtonList.Count;i++)
    {
      weaponLockedList[i].gameObject.SetActive(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i]==0);
      if(CrossPlatformInputManager.GetButtonDown("WeaponButton_"+(i+1).ToString()))
      {
       numberOfDescriptionCharsToShowInPause=0;
       selectedWeaponIndex=i;
       break;
      }
    }

    

  Weapon_selector.position = weaponButtonList[selectedWeaponIndex].position;
  Weapon_selector.localScale = weaponButtonList[selectedWeaponIndex].localScale;

  si.SetFading(1);

  UnlockButton.gameObject.SetActive(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[selectedWeaponIndex]==0);
  SeletecWeaponNameText.text = WeaponManager.WEAPON_MANAGER.weaponsPrefab.transform.GetChild(selectedWeaponIndex).name;

  GenericWeapon gwt = WeaponManager.WEAPON_MANAGER.weaponsPrefab.transform.GetChild(selectedWeaponIndex).GetComponent<GenericWeapon>();

  string crtText = "Dispersion... "+gwt.dispersionFactor+"\n";
  // Shown as shots per second: a timeBetweenShoots of 0.25 displays 4.
  crtText += "Speed... "+1.0f/gwt.timeBetweenShoots+"\n";
  crtText += "Damage... "+gwt.damage+"\n";
  crtText += "Bullet ratio... "+gwt.numberOfBullesPerShoot+"\n";

  // Same reveal rate and cap as the store description, applied to the generated stat text.
  numberOfDescriptionCharsToShowInPause += 40*Time.fixedDeltaTime;

  if(numberOfDescriptionCharsToShowInPause>=crtText.Length-1){
   numberOfDescriptionCharsToShowInPause=crtText.Length-1;
  }

  if(MainDefines.INSTANT_DESCRIPTIONS){
   numberOfDescriptionCharsToShowInPause=crtText.Length-1;
  }

  string subtextOfPauseDescriptionText = crtText.Substring(0, (int) (numberOfDescriptionCharsToShowInPause));

  

  SeletecWeaponDescriptionText.text = subtextOfPauseDescriptionText;
  
  SeletecWeaponPrice.text = gwt.price.ToString()+"$";
  SeletecWeaponPrice.gameObject.SetActive(ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[selectedWeaponIndex]==0);

  // With no red message active, the text goes back to white and shows cash and life. Otherwise the
  // message stays, drawn in red.
  if(specialPauseInformationTextCounter<=0){
      PauseInformationText.color=Color.white;

      PauseInformationText.text = "CASH: "+ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString()+"$\n";
      PauseInformationText.text += "LIFE: "+Pedestrian.MAIN_PEDESTRIAN.Life.ToString()+"\n";

  }else{

     PauseInformationText.color=Color.red;

  }

  specialPauseInformationTextCounter -= Time.fixedDeltaTime;

// The else-if chain handles at most one action button per frame, checked in this order.
if(CrossPlatformInputManager.GetButtonDown("UnlockButton")){
Debug.Log("UnlockButton : "+selectedWeaponIndex);

  if(BuySomething(gwt.price,false)){
  ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[selectedWeaponIndex]=1;
  ConfigSaver.CONFIG_SAVER.SaveConfig();
  }

}else if(CrossPlatformInputManager.GetButtonDown("GetAmmoButton")){
Debug.Log("GetAmmoButton");

}else if(CrossPlatformInputManager.GetButtonDown("GetMedkitButton")){
Debug.Log("GetMedkitButton");
  // The medkit checks run in order: full life (100 or more) refuses first, then a dead character,
  // and only then is 500 charged and life set to 100.
  if(Pedestrian.MAIN_PEDESTRIAN.Life>=100){
ShowSpecialPauseInformationText("You don't need\nmedkits!",1.5f);
  }else if(!Pedestrian.MAIN_PEDESTRIAN.GetAlive()){
ShowSpecialPauseInformationText("Dead man don't\nneed medkits!",1.5f);
  }else if(BuySomething(500,false)){
       Pedestrian.MAIN_PEDESTRIAN.Life=100;
  }

}else if(CrossPlatformInputManager.GetButtonDown("WatchOneVideoButton")){

}else if(CrossPlatformInputManager.GetButtonDown("WatchTwoVideosButton")){

}


  if(CrossPlatformInputManager.GetButtonDown("ContinueButton")){

   SceneConnector.PAUSE_MODE=false;

  }

  // Leaves pause mode and then requests level 1, or logs a note when no SceneConnector exists.
  if(CrossPlatformInputManager.GetButtonDown("BackButton")){
   SceneConnector.PAUSE_MODE=false;

    if(SceneConnector.SCENE_CONNECTOR){
    SceneConnector.SCENE_CONNECTOR.GoToLevel(1,2f);
    }else{
    Debug.Log("NOTE: NO SCENE_CONNECTOR");
    }

  }

}


}

/// <summary>
/// Switches the race camera to grayscale and opens the Wasted screen; both singletons must exist.
/// </summary>
public void Wasted()
{
    RaceCamera.RACE_CAMERA.EnableGrayScale();
    UIManager.Instance.ToggleScreen(ScreenType.Wasted, true);
}


/// <summary>
/// The pause and store updates run before the main-character check, so those screens keep working
/// without a main character.
/// </summary>
void Update () {

if(SceneConnector.PAUSE_MODE){UpdatePauseMode();}
if(SceneConnector.STORE_PAUSE){UpdateStoreMode();}

if(MainManager.MAIN_MANAGER&&MainManager.MAIN_MANAGER.mainCharacter){


  // While videos are queued, it asks the ads manager to show a video and returns early, skipping
  // every HUD update below for that frame.
  if(ConfigSaver.CONFIG_SAVER.parameters.leftVideosToSee>0){
      AdsManager.LoadIfNotExists();
      AdsManager.ADS_MANAGER.ShowVideo(true, "InputManager:Update");
      return;
  }

 // The control type picks which button set is shown. The special camera hides them all, and
 // swimming also hides the car, air and cycle sets, while the water, human and animal sets stay
 // available.
 CarButtons.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.GetControlType()==GenericControllable.cControlType.earth&&!Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera&&!Pedestrian.MAIN_PEDESTRIAN.Swimming);
 AirButtons.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.GetControlType()==GenericControllable.cControlType.air&&!Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera&&!Pedestrian.MAIN_PEDESTRIAN.Swimming);
 WaterButtons.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.GetControlType()==GenericControllable.cControlType.sea&&!Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera);
 HumanButtons.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.GetControlType()==GenericControllable.cControlType.human&&!Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera);
 cycleButtons.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.GetControlType()==GenericControllable.cControlType.cycle&&!Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera&&!Pedestrian.MAIN_PEDESTRIAN.Swimming);

   if(AnimalButtons){
     AnimalButtons.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.GetControlType()==GenericControllable.cControlType.animal&&!Pedestrian.MAIN_PEDESTRIAN.EnableSpecialCamera);
   }

 // The joystick and pad background follow the human button set, so they appear only in on-foot
 // control.
 MobileJoystick.gameObject.SetActive (HumanButtons.gameObject.activeSelf);
 PadBG.GetComponent<RawImage>().enabled=HumanButtons.gameObject.activeSelf;
 // The crosshair is hidden during pause, while swimming, or when the character reports it
 // disabled.
 Crosshair.gameObject.SetActive (!SceneConnector.PAUSE_MODE&&MainManager.MAIN_MANAGER.mainCharacter.GetCrossHairEnabled()&&!Pedestrian.MAIN_PEDESTRIAN.Swimming);
 ShootButton.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter.GetArmed()&&!Pedestrian.MAIN_PEDESTRIAN.Swimming);
 ChangeWeapon.gameObject.SetActive (Pedestrian.MAIN_PEDESTRIAN.WeHaveUnlockedWeapons()&&!Pedestrian.MAIN_PEDESTRIAN.Swimming);

    if(LightSirenButton)
    {
      LightSirenButton.gameObject.SetActive(MainManager.MAIN_MANAGER.mainCharacter.LightSiren);
    }

 // Loads the scene at build index 0.
 if (CrossPlatformInputManager.GetButtonDown ("ReloadScene")) {
 Application.LoadLevel(0);
  }

 if (CrossPlatformInputManager.GetButtonDown ("Pause")) {
   SceneConnector.PAUSE_MODE=true;
 }

 if (CrossPlatformInputManager.GetButtonDown ("Store")) {
   SceneConnector.STORE_PAUSE=true;
 }

 if (CrossPlatformInputManager.GetButtonDown ("RemoveMissionTextButton")) {
   MISSION_TEXT_FORCED=false;
   SceneConnector.SPECIAL_PAUSE=false;
 }

 // The HUD cash and health bar are rewritten every frame from the saved cash and the pedestrian's
 // life.
 TotalCashText.text = "$ "+ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;

 healthSlider.value = Pedestrian.MAIN_PEDESTRIAN.Life;
}

}

/// <summary>
/// Sets which interaction is offered, then shows or hides the whole interactive button with the
/// same flag.
/// </summary>
public void ToggleInteractionButton(InteractionButtonType interactionButtonType, bool toggle)
{
    m_InteractiveButton.ToggleInteractionButton(interactionButtonType, toggle);
    m_InteractiveButton.gameObject.SetActive(toggle);
}

public void ToggleSubInteractionButton(InteractionType buttonType, bool toggle) {
    m_InteractiveButton.ToggleButton(buttonType, toggle);
}


public void OnUpwardVelocityChange(float value)
{
    upwardVelocity = value;
}
public void OnForwardSpeedChange(float value)
{
    forwardVelocity = value;
}

public void OnBackwardVelocityChange(float value)
{
    backwardVelocity = value;
}

/// <summary>
/// Shares a screenshot with a fixed message through the Android share helper, then reports the
/// share to analytics.
/// </summary>
public void OnScreenShotClick()
{
	SPAndroidShare.ShareScreenBytes("Hey check out San Andreas Crime city Game.. ",
		"Game screenshot captured from awesome game http://play.google.com/store/apps/details?id=com.example.citygame", true, true);
    AnalyticsManager.Instance.OnShareScreenShot();
}

/// <summary>
/// The path depends on the stream's ad type. One provider plays the DanceBar video directly. The
/// other shows a video only when a rewarded video is available and registers the DanceBar reward,
/// so nothing happens when none is available.
/// </summary>
public void GoToDanceBar()
{
    if(StreamVideo.Instance.adType == AdType.Amazon)
    {
        StreamVideo.Instance.PlayVideo(0, RewardedVideoType.DanceBar);
    }
    else if(StreamVideo.Instance.adType == AdType.IronSource)
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
            StreamVideo.RewardWhenIronSourceVideoWatched(0, RewardedVideoType.DanceBar);
        }
    }
}

/// <summary>
/// Reacts only to DanceBar rewards: it hides the dance bar button and moves the main pedestrian
/// into the dance bar. The cash amount is not used here.
/// </summary>
private void OnVideoAdFinished(int cash, RewardedVideoType rewardedVideoType)
{
    if(rewardedVideoType == RewardedVideoType.DanceBar)
    {
        goToDanceBarButton.SetActive(false);
        Pedestrian.MAIN_PEDESTRIAN.EnterDanceBarOnWatchVideo();
    }
}



}
}
