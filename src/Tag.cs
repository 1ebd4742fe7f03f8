/*
 * Tag strings compared against Unity GameObject tags, split into area tags and object tags. Each
 * value must match a tag defined in the project exactly, including case.
 */
using UnityEngine;

public class Tag
{
    public const string BULLET = "Bullet";
    /// <summary>
    /// This is Unity's built-in default tag for objects given no other tag.
    /// </summary>
    public const string UNTAGGED = "Untagged";
    //Different Area Tags
    public const string VEHICLE_AREA = "VehicleArea";
    public const string HUMAN_AREA = "HumanArea";
    public const string BUILDING_AREA = "BuildingArea";
    public const string GUNSTORE_AREA = "GunStoreArea";
    public const string RESTAURANT_AREA = "RestaurantArea";
    public const string DANCEBAR_AREA = "DanceBarArea";

    //Different Object Tags
    public const string BLAST_TRIGGER = "BlastTrigger";
    public const string DANCE_BAR = "DanceBar";
    public const string POLICE_AI = "PoliceAI";
    /// <summary>
    /// The constant's name differs from its value: POLICE_AI_CAR holds "PoliceCar".
    /// </summary>
    public const string POLICE_AI_CAR = "PoliceCar";
    public const string PLAYER = "Player";
    public const string HUMAN = "Human";
    public const string VEHICLE = "Vehicle";
    public const string GROUND = "Ground";
    public const string BLAST_OBJ = "BlastObj";
    public const string OCEAN = "Ocean";
    public const string STOP_VEHICLE = "StopVehicle";
    /// <summary>
    /// ENTER_BUILDING and EXIT_BUILDING are separate tags, so entry and exit can be told apart by
    /// tag alone.
    /// </summary>
    public const string ENTER_BUILDING = "EnterBuilding";
    public const string EXIT_BUILDING = "ExitBuilding";
    public const string PURCHASE = "Purchase";
    public const string BUILDING_DESTROY = "BuildingDestroy";
    public const string ROAD_PROPS = "RoadProps";
    public const string PARKING = "Parking";
}
