/*
 * Turns a pointer press on this UI object into a call of the optional onTouchDown delegate.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomEventTrigger : MonoBehaviour, IPointerDownHandler {

	public delegate void OnTouchDown();
	public OnTouchDown onTouchDown;

	public void OnPointerDown(PointerEventData eventData) {
		if(onTouchDown != null){
			onTouchDown();
		}
	}
}
