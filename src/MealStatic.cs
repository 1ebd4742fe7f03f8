/// <summary>
/// Arrays are index-aligned with Meal, from FRENCH_FRIES at 0 to PIZZA at 5; mealEnergy holds each
/// energy value times 100, so index 5 gives 10000.
/// </summary>
public static class MealStatic
{
    public static readonly int[] mealPriceContainer = new int[]{Meal.FRENCH_FRIES_MRP, Meal.SANDWICH_MRP, Meal.TOCO_MRP, Meal.HOT_DOG_MRP, Meal.BURGER_MRP, Meal.PIZZA_MRP};
    public static readonly int[] mealEnergyContainer = new int[] { Meal.FRENCH_FRIES_ENERGY, Meal.SANDWICH_ENERGY, Meal.TOCO_ENERGY, Meal.HOT_DOG_ENERGY, Meal.BURGER_ENERGY, Meal.PIZZA_ENERGY };

    public static readonly int[] mealEnergy = new int[] { 2000, 4000, 5000, 7000, 8000, 10000 };
    public static readonly string[] mealNameContainer = new string[]{Meal.FRENCH_FRIES, Meal.SANDWICH, Meal.TOCO, Meal.HOT_DOG, Meal.BURGER, Meal.PIZZA};
}
