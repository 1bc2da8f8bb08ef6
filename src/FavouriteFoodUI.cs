/*
 * Shows the favourite food for one animal slot. It subscribes to AnimalController.onAnimalSet on
 * Start and unsubscribes on destroy. When an event's position matches its own, it swaps the food
 * sprite and shakes the frame.
 */
using UnityEngine;

public class FavouriteFoodUI : MonoBehaviour
{
    [SerializeField]
    private Animal.Position position;
    [SerializeField]
    private SpriteRenderer food = null;
    [SerializeField]
    private Animator cuadroAnim = null;

    private void OnDestroy()
    {
        // Removing the handler stops the static event from calling into a destroyed object.
        AnimalController.onAnimalSet -= SetFavouriteFoodUI;
    }

    // Start is called before the first frame update
    void Start()
    {
        AnimalController.onAnimalSet += SetFavouriteFoodUI;
    }

    private void SetFavouriteFoodUI(AnimalInfo anInfo, Animal.Position pos) {
        if (pos.Equals(position)) {
            food.sprite = FoodManager.Instance.GetFood(anInfo.favouriteFood).spriteUI;
            cuadroAnim.SetTrigger("Shake");
        }
    }
}
