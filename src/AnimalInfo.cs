/*
 * Runtime state for one placed animal, built by AnimalController.SetAnimal and shared by reference
 * with AnimalsManager. Health counts up toward maxHealth, and exploding stays false until
 * StartExplode sets it.
 */
using UnityEngine;

public class AnimalInfo
{
    public Animator anim;
    public Animal.Position currentPosition;
    public Animal.AnimalType animalType;
    public Food.FoodType favouriteFood;
    public int currentHealth;
    public int maxHealth;
    public int pointsExploded;
    public bool exploding;

    public AnimalInfo(Animator a, Animal.AnimalType t,Animal.Position pos, Food.FoodType favF, int cH, int mH, int pointsExp)
    {
        this.anim = a;
        this.animalType = t;
        this.currentPosition = pos;
        this.favouriteFood = favF;
        this.currentHealth = cH;
        this.maxHealth = mH;
        this.pointsExploded = pointsExp;
        this.exploding = false;
    }
}
