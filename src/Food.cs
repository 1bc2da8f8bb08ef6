/*
 * Food asset holding the food type, in-game and UI sprites, and the points for being eaten or
 * discarded; PowerUp extends it. FoodManager resets the hidden currentPosition to None.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "Food", menuName = "ScriptableObjects/Food")]
public class Food : ScriptableObject
{
    public string foodName;
    public FoodType foodType;

    [HideInInspector]
    public Animal.Position currentPosition;

    public Sprite spriteInGame;
    public Sprite spriteUI;

    public int pointsEaten;
    public int pointsDiscarded;

    public enum FoodType
    {
        Pancake = 0,
        Cake = 1,
        Milkshake = 2,
        Apple = 3,
        Coffee = 4,
        Cookie = 5,
        Brownie = 6,
        IceCream = 7,
        RedVelvet = 8,
        Muffin = 9,
        Doughnut = 10
    }
}
