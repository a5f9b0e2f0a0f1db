/*
 * Passes mouse enter and exit from a child collider to its parent with SendMessage, so the parent
 * block reacts when the pointer is over any of its parts.
 */
using UnityEngine;

public class UnbreakingChildBlockScript : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    void OnMouseOver()
    {
        transform.parent.gameObject.SendMessage("OnMouseOver");
    }
    void OnMouseExit()
    {
        transform.parent.gameObject.SendMessage("OnMouseExit");
    }
}
