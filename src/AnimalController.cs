/*
 * Drives one animal on screen. SetAnimal builds its AnimalInfo and announces it through
 * onAnimalSet so AnimalsManager can record which slot it holds. Start hooks Eat to
 * FoodManager.onFoodArrived and AnimateArms to FoodController.onFoodGoing, and OnDestroy unhooks
 * both. Eat scores the food, counts health and can start an explosion. The explosion ends by
 * asking GameManager for a replacement in the same slot and destroying this object. Outcomes go
 * out through static delegates that carry points, the slot or power-up text.
 */
using UnityEngine;

public class AnimalController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer animalSpriteRend;
    [SerializeField]
    private SpriteRenderer[] bodyParts;
    [SerializeField]
    private SpriteRenderer head;
    [SerializeField]
    private SpriteRenderer tail;

    AnimalInfo _animalInf;
    Animal _an;

    // We declare new type of variable called "OnAnimalAction", that is a delegate to a method that has an int as a parameter and returns nothing
    public delegate void OnAnimalAction(int value);
    public delegate void OnAnimalActionPU(PowerUp.PowerUpType t);
    public delegate void OnAnimalAteExtended(int value, Animal.Position pos);
    public delegate void OnAnimalAteExtendedString(string value, Animal.Position pos);
    public delegate void OnAnimalSet(AnimalInfo an, Animal.Position pos);

    public static OnAnimalSet onAnimalSet;
    public static OnAnimalAteExtended onAnimalAteExtended;
    public static OnAnimalAteExtended onAnimalExplodedExtended;
    public static OnAnimalAteExtendedString onAnimalAtePowerUp;
    // We create two variables of this type of delegate to hold events
    public static OnAnimalAction onAnimalExploded;
    public static OnAnimalAction onAnimalAte;

    public static OnAnimalActionPU onPowerUpEaten;

    private void OnDestroy()
    {
        FoodManager.Instance.onFoodArrived -= Eat;
        FoodController.onFoodGoing -= AnimateArms;
    }

    private void Start()
    {
        FoodManager.Instance.onFoodArrived += Eat;
        FoodController.onFoodGoing += AnimateArms;
    }

    /// <summary>
    /// Runtime health starts at 0, and the favourite food comes from favFood rather than from the
    /// asset, so two animals of one kind can want different foods. Every body part is tinted with
    /// the asset colour.
    /// </summary>
    public void SetAnimal(Animal an, Animal.Position pos, Food.FoodType favFood)
    {
        _animalInf = new AnimalInfo(GetComponent<Animator>(), an.type, pos, favFood, 0, an.maxHealth, an.pointsExploded);
        _an = an;

        head.sprite = an.headSprite;
        tail.sprite = an.tailSprite;

        foreach (SpriteRenderer sr in bodyParts)
        {
            sr.color = an.color;
        }

        if (onAnimalSet != null)
        {
            onAnimalSet(_animalInf, pos);
        }
    }

    /// <summary>
    /// Every animal receives every arriving food, so each branch first checks that the food's slot
    /// matches this animal. A favourite food, or any power-up except Life, is eaten. A Life
    /// power-up only raises onPowerUpEaten and its label. Any other food arriving at this slot ends
    /// the game.
    /// </summary>
    public void Eat(FoodInfo f)
    {
        if ((f != null && !f.isPowerUp && f.currentPosition.Equals(_animalInf.currentPosition) && f.foodType.Equals(_animalInf.favouriteFood)) ||
            (f != null && f.isPowerUp && !f.powerUpType.Equals(PowerUp.PowerUpType.Life) && f.currentPosition.Equals(_animalInf.currentPosition)))
        {
            _animalInf.anim.SetTrigger("Eat");

            // InstaExplode fills health at once, and anything else adds one. With maxHealth 3, the
            // third favourite food raises health from 2 to 3 and triggers the explosion below.
            if (f.isPowerUp && f.powerUpType.Equals(PowerUp.PowerUpType.InstaExplode))
            {
                _animalInf.currentHealth = _animalInf.maxHealth;
            }

            else
            {
                _animalInf.currentHealth++;
            }

            if (onAnimalAte != null)
            {
                onAnimalAte(f.pointsEaten);
            }

            if (onAnimalAteExtended != null)
            {
                onAnimalAteExtended(f.pointsEaten, _animalInf.currentPosition);
            }

            if (f.isPowerUp && onAnimalAtePowerUp != null)
            {
                onAnimalAtePowerUp(LanguageManager.Instance.GetText(f.powerUpType.ToString()), _animalInf.currentPosition);
            }

            if (_animalInf.currentHealth >= _animalInf.maxHealth)
            {
                StartExplode();
            }
        }

        else if (f != null && f.isPowerUp && f.currentPosition.Equals(_animalInf.currentPosition))
        {
            if (onPowerUpEaten != null)
            {
                onPowerUpEaten( f.powerUpType);
            }

            if (f.isPowerUp && onAnimalAtePowerUp != null)
            {
                onAnimalAtePowerUp(LanguageManager.Instance.GetText(f.powerUpType.ToString()), _animalInf.currentPosition);
            }
        }

        else if(f != null && f.currentPosition.Equals(_animalInf.currentPosition))
        {
            GameManager.Instance.GameOver();
        }
    }

    private void AnimateArms(FoodInfo food)
    {
        // Only the animal whose slot matches the food's target plays the reach animation.
        if (_animalInf.currentPosition.Equals(food.currentPosition))
        {
            _animalInf.anim.SetTrigger("Eat2");
        }
    }

    public void OpenMouth()
    {
        head.sprite = _an.headEatSprite;
    }

    public void CloseMouth()
    {
        head.sprite = _an.headSprite;
    }

    /// <summary>
    /// Setting exploding makes FoodController send swipes toward this slot to the discard path
    /// instead. It also makes AnimalsManager.AnyAnimalWantThisFood ignore this animal. Spawning
    /// stays stopped until FinishExplode resumes it.
    /// </summary>
    private void StartExplode()
    {
        _animalInf.exploding = true;
        GameManager.Instance.StopSpawn();
        _animalInf.anim.SetTrigger("Explode");

        AudioManager.Instance.Play("StartExplode");

        if (onAnimalExploded != null)
        {
            onAnimalExploded(_an.pointsExploded);
        }
        if (onAnimalExplodedExtended != null)
        {
            onAnimalExplodedExtended(_an.pointsExploded, _animalInf.currentPosition);
        }
    }


    private void ExplosionSound()
    {
        AudioManager.Instance.Play("FinishExplode");
    }

    /// <summary>
    /// The slot is read before Destroy, so the replacement animal takes the same side.
    /// </summary>
    private void FinishExplode()
    {
        GameManager.Instance.ResumeSpawn();
        GameManager.Instance.SpawnAnimal(_animalInf.currentPosition);
        Destroy(this.gameObject);
    }
}
