/*
 * Shared limits, scene names and store product identifiers; MENU_SCENE matches the scene name that
 * PauseScreen loads for the main menu.
 */
using UnityEngine;

public class Constant
{
    public const int MAX_VEHICLE_DAMAGE = 10;
    public const float ICON_DISTANCE = 170;
    public const string MENU_SCENE = "MainMenu";
    public const string GAME_SCENE = "_GBA";

    public const string CASH_1000 = "com.quarivo.sanandreascrimecity.cash1000";
    public const string CASH_4999 = "com.quarivo.sanandreascrimecity.cash4999";
    public const string CASH_10000 = "com.quarivo.sanandreascrimecity.cash10000";
}
