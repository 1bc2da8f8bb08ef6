/*
 * Asset-backed singleton that picks which food to spawn and relays a food arriving at an animal to
 * every subscriber of onFoodArrived. It also tracks the food currently waiting in the middle:
 * FoodController.onFoodSet sets that food and GameManager.onGameOver clears it. IsthereFoodBelow
 * uses the waiting food to charge a health point and tell that food to destroy itself.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "FoodManager", menuName = "ScriptableObjects/Managers/FoodManager")]
public class FoodManager : SingletonScriptableObject<FoodManager>
{
    [SerializeField]
    private Food[] food;
    [SerializeField]
    private PowerUp[] powerUps;

    FoodInfo currentFood;

    // We declare new type of variable called "OnFoodAction", that looks like a delegate of a method that has food as parameter and returns nothing.
    public delegate void OnFoodAction(FoodInfo f);
    public delegate void OnFoodActionVoid();

    public OnFoodAction onFoodArrived;
    public OnFoodActionVoid onDestroyFood;

    private void OnDestroy()
    {
        FoodController.onFoodSet -= SetCurrentFood;
        GameManager.Instance.onGameOver -= ResetCurrentFood;
    }

    public override void Awake()
    {
        ResetData();
    }

    public override void Start()
    {
        FoodController.onFoodSet += SetCurrentFood;
        GameManager.Instance.onGameOver += ResetCurrentFood;
    }

    public void OfferFood(FoodInfo f)
    {
        // If anyone is subscribed to our event
        if (onFoodArrived != null)
        {
            // We "launch" the event to notify it to the subscribers
            onFoodArrived(f);
        }
    }

    /// <summary>
    /// Regular foods are searched first, then power-ups, and null comes back when neither list has
    /// the type.
    /// </summary>
    public Food GetFood(Food.FoodType type)
    {
        Food food1;
        food1 = System.Array.Find(food, f => f.foodType == type);
        if (food1 != null)
        {
            return food1;
        }

        food1 = System.Array.Find(powerUps, f => f.foodType.Equals(type));
        return food1;
    }

    public Food GetFakeRandomFood()
    {
        if (GameManager.Instance.ShouldSpawnPowerUp())
        {
            // With health above zero the Life power-up is left out, so the range stops one short
            // of the full array. At zero health any power-up, Life included, can come.
            if(GameManager.Instance.health > 0)
                return powerUps.Where((v, i) => i != System.Array.FindIndex(powerUps, p => p.type == PowerUp.PowerUpType.Life)).ToList()[UnityEngine.Random.Range(0, powerUps.Length-1)];            
            return powerUps[UnityEngine.Random.Range(0, powerUps.Length)];
        }
        else
        {
            Food.FoodType favFoodLeft = AnimalsManager.Instance.GetLeftAnimal().favouriteFood;
            Food.FoodType favFoodRight = AnimalsManager.Instance.GetRightAnimal().favouriteFood;

            // Values 0 to 39 give the left favourite (40%) and 51 to 99 give the right favourite
            // (49%). Values 40 to 50 fall through to a uniform pick among all foods (11%).
            int spawnSelect = UnityEngine.Random.Range(0, 100);

            if (spawnSelect < 40)
            {
                return System.Array.Find(food, f => f.foodType == favFoodLeft);
            }
            else if (spawnSelect > 50)
            {
                return System.Array.Find(food, f => f.foodType == favFoodRight);
            }
        }
        return food[UnityEngine.Random.Range(0, food.Length)];
    }

    public Food GetRandomFood()
    {
        return food[UnityEngine.Random.Range(0, food.Length)];
    }

    public Food GetRandomFoodFiltered()
    {
        Food favFoodLeft = GetFood(AnimalsManager.Instance.GetLeftAnimal().favouriteFood);
        Food favFoodRight = GetFood(AnimalsManager.Instance.GetRightAnimal().favouriteFood);

        // Both favourites are dropped before indexing, so the pick comes only from the remaining
        // foods.
        Food randomFood = food.Where((v, i) => (i != System.Array.IndexOf(food, favFoodLeft)) && (i != System.Array.IndexOf(food, favFoodRight))).ToList()[UnityEngine.Random.Range(0, food.Length - 2)];
        return randomFood;
    }

    public bool IsthereFoodBelow()
    {
        // Returns true when no food is waiting in the middle. When one is waiting, and health is
        // above zero with a subscriber present, it costs one health point, plays the damage sound,
        // destroys the waiting food and returns true; otherwise it returns false.
        if (currentFood != null && currentFood.currentPosition.Equals(Animal.Position.None))
        {
            if (GameManager.Instance.health > 0 && onDestroyFood != null)
            {
                AudioManager.Instance.Play("Damaged");
                GameManager.Instance.health--;
                onDestroyFood();
                return true;
            }
            return false;
        }

        return true;
    }

    private void SetCurrentFood(FoodInfo f)
    {
        currentFood = f;
    }

    public void ResetCurrentFood()
    {
        currentFood = null;
    }

    private void ResetData()
    {
        foreach(Food f in food)
        {
            f.currentPosition = Animal.Position.None;
        }
        ResetCurrentFood();
    }
}
