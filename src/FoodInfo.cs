/*
 * Runtime state for one food item, created by FoodController.SetFood and shared with FoodManager
 * and the animals. The constructor clears the power-up fields to None and zero. SetFood overwrites
 * them for power-ups and sets duration and currentDuration to the same value.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodInfo
{
    public Animator anim;
    public Animal.Position currentPosition;
    public Food.FoodType foodType;
    public bool going;
    public bool isPowerUp;
    public PowerUp.PowerUpType powerUpType;
    public float duration;
    public float currentDuration;
    public int pointsEaten;
    public int pointsDiscarded;

    public FoodInfo(Animator a, Animal.Position pos, Food.FoodType t, int pointsEat, int pointsDisc)
    {
        this.anim = a;
        this.currentPosition = pos;
        this.foodType = t;
        this.going = false;
        this.isPowerUp = false;
        this.powerUpType = PowerUp.PowerUpType.None;
        this.duration = 0;
        this.currentDuration = 0;
        this.pointsEaten = pointsEat;
        this.pointsDiscarded = pointsDisc;
    }
}
