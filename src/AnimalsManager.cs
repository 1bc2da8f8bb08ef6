/*
 * Asset-backed singleton that remembers which AnimalInfo sits in each slot, filled through
 * AnimalController.onAnimalSet. It answers lookups by type or by slot, makes random picks that
 * avoid animals already on screen, and reports whether a discarded food was still wanted.
 */
using System.Linq;
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "AnimalsManager", menuName = "ScriptableObjects/Managers/AnimalsManager")]
public class AnimalsManager : SingletonScriptableObject<AnimalsManager>
{
    [SerializeField]
    private Animal[] animals;

    private AnimalInfo leftAnimalInfo;
    private AnimalInfo rightAnimalInfo;

    public override void Awake()
    {
        ResetData();
    }

    public override void Start()
    {
        AnimalController.onAnimalSet += AssignAnimal;
    }

    public Animal GetAnimal(Animal.AnimalType type)
    {
        // Returns the first asset of the type, or null when none matches.
        return Array.Find(animals, a => a.type.Equals(type));
    }

    public Animal GetRandomAnimalFiltered()
    {
        Animal animalToExclude1 = rightAnimalInfo != null ? GetAnimal(rightAnimalInfo.animalType) : null;
        Animal animalToExclude2 = leftAnimalInfo != null ? GetAnimal(leftAnimalInfo.animalType) : null;

        // Both on-screen types are dropped before indexing. With six assets and two distinct types
        // present, four remain, and Random.Range(0, 4) picks index 0 to 3 because the int overload
        // excludes its upper bound.
        Animal randomAn = animals.Where((v, i) => (i != System.Array.IndexOf(animals, animalToExclude1)) && (i != System.Array.IndexOf(animals, animalToExclude2))).ToList()[UnityEngine.Random.Range(0, animals.Length - 2)];
        return randomAn;
    }

    public AnimalInfo GetRightAnimal()
    {
        return rightAnimalInfo;
    }

    public AnimalInfo GetLeftAnimal()
    {
        return leftAnimalInfo;
    }

    public AnimalInfo GetAnimalInPosition(Animal.Position pos)
    {
        // Any position other than Left, including None or Falling, yields the right animal.
        if (pos.Equals(Animal.Position.Left))
        {
            return leftAnimalInfo;
        }
        return rightAnimalInfo;
    }

    private void AssignAnimal(AnimalInfo an, Animal.Position pos)
    {
        // Only Left and Right are stored, and every other position is ignored.
        switch (pos)
        {
            case Animal.Position.Right:
                rightAnimalInfo = an;
                break;

            case Animal.Position.Left:
                leftAnimalInfo = an;
                break;

            case Animal.Position.None:                
                break;

            default:
                break;
        }
    }

    public bool AnyAnimalWantThisFood(FoodInfo f)
    {
        // A food counts as wanted only by a non-exploding animal whose favourite food matches it.
        if ((leftAnimalInfo.favouriteFood.Equals(f.foodType) && !leftAnimalInfo.exploding) || (rightAnimalInfo.favouriteFood.Equals(f.foodType) && !rightAnimalInfo.exploding))
        {
            return true;
        }
        return false;
    }

    private void ResetData()
    {
        foreach (Animal an in animals)
        {
            an.currentHealth = 0;
        }
    }
}
