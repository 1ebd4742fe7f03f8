/// <summary>
/// Names, prices and energy values for six meals, plus four float rates. Price rises faster than
/// energy: FRENCH_FRIES costs 100 for 20 energy, five per point, while PIZZA costs 1500 for 100,
/// fifteen per point. RunRate is twice WalkRate and four times CarRate.
/// </summary>
public class Meal
{
    public const string FRENCH_FRIES = "FRENCH FRIES";
    public const string SANDWICH = "SANDWICH";
    public const string TOCO = "TOCO";
    public const string HOT_DOG = "HOT DOG";
    public const string BURGER = "BURGER";
    public const string PIZZA = "PIZZA";

    public const int FRENCH_FRIES_MRP = 100;
    public const int SANDWICH_MRP = 250;
    public const int TOCO_MRP = 500;
    public const int HOT_DOG_MRP = 750;
    public const int BURGER_MRP = 1000;
    public const int PIZZA_MRP = 1500;

    public const int FRENCH_FRIES_ENERGY = 20;
    public const int SANDWICH_ENERGY = 40;
    public const int TOCO_ENERGY = 50;
    public const int HOT_DOG_ENERGY = 70;
    public const int BURGER_ENERGY = 80;
    public const int PIZZA_ENERGY = 100;

    public const float CarRate = 0.5f;
    public const float WalkRate = 1f;
    public const float RunRate = 2f;
    public const float IdealRate = 0.4f;
}
