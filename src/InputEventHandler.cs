using UnityEngine;
using UnityEngine.EventSystems;

public class InputEventHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler
{
    public virtual void OnPointerDown(PointerEventData pointerInfo)
    {
    }

    public virtual void OnPointerUp(PointerEventData pointerInfo)
    {
    }

    public virtual void OnPointerEnter(PointerEventData pointerInfo)
    {
    }

    public virtual void OnPointerExit(PointerEventData pointerInfo)
    {
    }

    public virtual void OnPointerClick(PointerEventData pointerInfo)
    {
    }

    public virtual void OnDrag(PointerEventData pointerInfo)
    {
    }
}
