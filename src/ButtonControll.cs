/*
 * Passes a pointer press on this object to the player's ButtonDown handler, along with the Button
 * component on the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonControll : MonoBehaviour, IPointerDownHandler
{
	public void OnPointerDown (PointerEventData eventData) {
		PlayerControll.instance.ButtonDown(GetComponent<Button>());
	}
}
