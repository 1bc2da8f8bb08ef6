/*
 * Moves one food item through its life. SetFood builds its FoodInfo in the Falling state, and
 * FoodInCenter marks it as waiting and registers it with FoodManager. Swipes then send it left,
 * right or down the discard path, and each path sets going so later swipes are ignored. Left and
 * right moves reach the animals through onFoodGoing, which plays the arm animation, and
 * FoodManager.OfferFood, which feeds them. Discarding ends in FinishDiscardFood.
 */
using UnityEngine;

public class FoodController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer foodSpriteRend;

    private FoodInfo _foodInf;

    // We declare new type of variable called "OnFoodSet", that is a delegate to a method that has an FoodInfo as a parameter and returns nothing
    public delegate void OnFoodSet(FoodInfo f);
    public delegate void OnScoreFood(int score);
    public delegate void OnScoreFoodExtended(int score, Animal.Position pos);

    // We create two variables of this type of delegate to hold events
    public static OnFoodSet onFoodSet;
    public static OnFoodSet onPowerUpSet;
    /// <summary>
    /// StartAnimalAnimation fires this once the food's target slot is set, so the matching
    /// AnimalController plays its reach animation before eating.
    /// </summary>
    public static OnFoodSet onFoodGoing;

    public static OnScoreFood onFoodDiscarded;
    public static OnScoreFoodExtended onFoodDiscardedExtended;

    private void OnDestroy()
    {
        SwipeController.onSwipeDone -= Action;
        FoodManager.Instance.onDestroyFood -= ForceDestroyFood;
    }

    private void Start()
    {
        SwipeController.onSwipeDone += Action;
        FoodManager.Instance.onDestroyFood+= ForceDestroyFood;
    }

    /// <summary>
    /// PowerUp is a Food subclass, so a power-up keeps its food type and points and also copies its
    /// power-up type and duration.
    /// </summary>
    public void SetFood(Food food)
    {
        _foodInf = new FoodInfo(GetComponent<Animator>(), Animal.Position.Falling, food.foodType, food.pointsEaten, food.pointsDiscarded);
        _foodInf.isPowerUp = food is PowerUp;
        if (_foodInf.isPowerUp)
        {
            _foodInf.powerUpType = (food as PowerUp).type;
            _foodInf.duration = _foodInf.currentDuration = (food as PowerUp).duration;
        }

        foodSpriteRend.sprite = food.spriteInGame;
    }

    private void Action(SwipeController.DraggedDirection dir)
    {
        switch (dir)
        {
            case SwipeController.DraggedDirection.Right:
                GoRight();
                break;

            case SwipeController.DraggedDirection.Left:
                GoLeft();
                break;

            // Up and down swipes both discard the food.
            case SwipeController.DraggedDirection.Up:
                StartToDiscardFood();
                break;

            case SwipeController.DraggedDirection.Down:
                StartToDiscardFood();
                break;

            case SwipeController.DraggedDirection.None:              
                break;

            default:
                break;
        }
    }

    private void GoRight()
    {
        // Swipes are ignored while the food is still falling or already moving. If the right
        // animal is exploding, the food is discarded instead of being fed to it.
        if (_foodInf.going || _foodInf.currentPosition.Equals(Animal.Position.Falling)) {
            return;
        }
        if(AnimalsManager.Instance.GetAnimalInPosition(Animal.Position.Right).exploding)
        {
            StartToDiscardFood();
            return;
        }
        AudioManager.Instance.Play("MoveFood");
        _foodInf.currentPosition = Animal.Position.Right;
        _foodInf.going = true;
        _foodInf.anim.SetTrigger("GoRight");
    }

    private void GoLeft()
    {
        if (_foodInf.going || _foodInf.currentPosition.Equals(Animal.Position.Falling)) {
            return;
        }
        if (AnimalsManager.Instance.GetAnimalInPosition(Animal.Position.Left).exploding)
        {
            StartToDiscardFood();
            return;
        }
        AudioManager.Instance.Play("MoveFood");
        _foodInf.currentPosition = Animal.Position.Left;
        _foodInf.going = true;
        _foodInf.anim.SetTrigger("GoLeft");
    }

    /// <summary>
    /// Hands the food to FoodManager, which broadcasts it to every AnimalController; only the
    /// animal in the matching slot reacts.
    /// </summary>
    private void FoodReadyToEat()
    {
        FoodManager.Instance.OfferFood(_foodInf);
    }

    /// <summary>
    /// Position None marks the food as waiting in the middle. FoodManager stores it as its current
    /// food, and ForceDestroyFood only removes food in this state.
    /// </summary>
    private void FoodInCenter()
    {
        _foodInf.currentPosition = Animal.Position.None;

        // If anyone is subscribed to our event
        if (onFoodSet != null)
        {
            // We "launch" the event to notify it to the subscribers
            onFoodSet(_foodInf);
        }
    }

    private void StartAnimalAnimation()
    {
        // We check if we have subscribers
        if (onFoodGoing != null)
        {
            // We launch the event to notify it to the subscribers
            onFoodGoing(_foodInf);
        }
    }

    private void StartToDiscardFood()
    {
        if (_foodInf.going || _foodInf.currentPosition.Equals(Animal.Position.Falling)) {
            return;
        }      
        _foodInf.anim.SetTrigger("Discard");
        _foodInf.currentPosition = Animal.Position.Discarding;
        _foodInf.going = true;
    }

    private void FinishDiscardFood()
    {
        // Discarding a food that a non-exploding animal wanted ends the game. The discard points
        // are still reported, with slot None, and the object is then destroyed.
        if (AnimalsManager.Instance.AnyAnimalWantThisFood(_foodInf))
        {
            GameManager.Instance.GameOver();
        }


        if (onFoodDiscarded!= null)
        {
            onFoodDiscarded(_foodInf.pointsDiscarded);
        }
        if (onFoodDiscardedExtended != null)
        {
            onFoodDiscardedExtended(_foodInf.pointsDiscarded, Animal.Position.None);
        }

        DestroyFood();
    }

    private void CheckForCollision()
    {
        GameManager.Instance.CheckFood();
    }

    public void DestroyFood()
    {
        Destroy(this.gameObject);
    }

    private void ForceDestroyFood()
    {
        if (_foodInf.currentPosition.Equals(Animal.Position.None))
        {
            DestroyFood();
        }
    }
}
