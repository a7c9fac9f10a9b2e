/*
 * UI cell that, on pointer down, sends ClickItemView with its index to actionScript; pointer enter
 * does nothing unless a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemView : MonoBehaviour,IPointerDownHandler, IPointerEnterHandler {
    public int index;
    public GameObject actionScript;

    public virtual void OnPointerDown(PointerEventData data)
    {
        if (actionScript)
        {
            actionScript.SendMessage("ClickItemView", index, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void OnPointerEnter(PointerEventData data)
    {
        
    }
}
