/// <summary>
/// Arrays are index-aligned with Meal, from FRENCH_FRIES at 0 to PIZZA at 5; mealEnergy holds each
/// energy value times 100, so index 5 gives 10000.
/// </summary>
public static class MealStatic
{
    public static readonly int[] mealPriceContainer = new int[]{100, 250, 500, 750, 1000, 1500};
    public static readonly int[] mealEnergyContainer = new int[] { 20, 40, 50, 70, 80, 100 };

    public static readonly int[] mealEnergy = new int[] { 2000, 4000, 5000, 7000, 8000, 10000 };
    public static readonly string[] mealNameContainer = new string[]{Meal.FRENCH_FRIES, Meal.SANDWICH, Meal.TOCO, Meal.HOT_DOG, Meal.BURGER, Meal.PIZZA};
}
