/*
 * Names, prices and caps for three explosive weapons; each costs 2000 and is capped at 10.
 */
using UnityEngine;

public class WeaponWareHouse
{
    public const string GRENADE = "Grenade";
    public const string TIMEBOMB = "TimeBomb";
    public const string BAZOOKA = "Bazooka";

    public const int GRENADE_MRP = 2000;
    public const int TIMEBOMB_MRP = 2000;
    public const int BAZOOKA_MRP = 2000;

    public const int GRENADE_MAX = 10;
    public const int TIMEBOMB_MAX = 10;
    public const int BAZOOKA_MAX = 10;
}
