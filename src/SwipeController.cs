using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeController : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public enum DraggedDirection // swipe directions
    {
        Right,
        Left,
        Up,
        Down,
        RightOrLeft,
        None
    }

    public delegate void OnSwipeAction(DraggedDirection dir);

    Vector3 dragVectorDirection; // Drag vector from press position to current finger position
    public static OnSwipeAction onSwipeDone; // Action called which subscribers receive 

    public void OnDrag(PointerEventData eventData) // exectues until dragging fnished
    {
        dragVectorDirection = (eventData.position - eventData.pressPosition); // Get finger sreen position while swiping
    }

    public void OnEndDrag(PointerEventData eventData) // exectues when dragging ended
    {
        // Calculate drag disrection based on drag vector
        DraggedDirection direction = GetDragDirection(dragVectorDirection);

        // invoke action with swipe direction
        if(onSwipeDone != null)
            onSwipeDone(direction);
    }

    DraggedDirection GetDragDirection(Vector3 dragVector)
    {
        // Calcute swipe direction based on drag
        if (dragVector.x > 50f && Mathf.Abs(dragVector.y) < dragVector.x)
        {
            return DraggedDirection.Right;
        }
        else if (dragVector.x < -50f && Mathf.Abs(dragVector.y) < Mathf.Abs(dragVector.x))
        {
            return DraggedDirection.Left;
        }
        else if (dragVector.y > 50f && Mathf.Abs(dragVector.x) < dragVector.y)
        {
            return DraggedDirection.Up;
        }
        else if (dragVector.y < -50f && Mathf.Abs(dragVector.x) < Mathf.Abs(dragVector.y))
        {
            return DraggedDirection.Down;
        }
        return DraggedDirection.None;
    }
}
