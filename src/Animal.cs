/*
 * Defines an animal asset: sprites, body colour, health cap, explosion points and a favourite
 * food, plus the enums for animal kinds and the slots food can occupy. Runtime health lives in
 * AnimalInfo, and AnimalsManager zeros this asset's currentHealth on Awake.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Animal", menuName = "ScriptableObjects/Animal")]
public class Animal : ScriptableObject
{
    public string animalName;
    public AnimalType type;
    public Food.FoodType favouriteFood;
    public Sprite headSprite;
    public Sprite headEatSprite;
    public Sprite tailSprite;
    public int currentHealth;
    public int maxHealth;
    public Color color;
    public int pointsExploded;


    [HideInInspector]
    public Position currentPosition;

    public enum AnimalType
    {
        Bear = 0,
        Bunny = 1,
        Pork = 2,
        Horse = 3,
        Kitty = 4,
        Lion = 5
    }

    public enum Position
    {
        Right = 0,
        Left = 1,
        Discarding = 2,
        Falling = 3,
        None = 4
    }
}
