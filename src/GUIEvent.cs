/*
 * Forwards EventSystem pointer and drag callbacks to UnityEvents assigned in the Inspector and
 * drops the PointerEventData, so the bound handlers take no arguments. Calls arrive only when the
 * scene's EventSystem raycasts hit this object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GUIEvent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler ,IPointerEnterHandler , IPointerExitHandler ,IPointerDownHandler , IPointerUpHandler
{
	public UnityEvent eventBeginDrag;
	public UnityEvent eventDrag;
	public UnityEvent eventEndDrag;
	public UnityEvent eventPointerEnter;
	public UnityEvent eventPointerExit;
	public UnityEvent eventPointerDown;
	public UnityEvent eventPointerUp;
	
	/// <summary>
	/// Unity sends begin-drag only to objects that also handle OnDrag, which this class does.
	/// </summary>
	public void OnBeginDrag(PointerEventData ped)
	{
		eventBeginDrag.Invoke();
	}
	
	public void OnDrag(PointerEventData ped)
	{
		eventDrag.Invoke();
	}
	
	public void OnEndDrag(PointerEventData ped)
	{
		eventEndDrag.Invoke();
	}
	
	public void OnPointerEnter(PointerEventData ped)
	{
		eventPointerEnter.Invoke();
	}
	
	public void OnPointerExit(PointerEventData ped)
	{
		eventPointerExit.Invoke();
	}
	
	public void OnPointerDown(PointerEventData ped)
	{
		// Only the first touch (pointer 0) or the left mouse button (pointer -1) triggers down/up.
		// Other touches and buttons are ignored.
		if(ped.pointerId != 0 && ped.pointerId != -1){return;};
		
		eventPointerDown.Invoke();
	}
	
	public void OnPointerUp(PointerEventData ped)
	{
		// This is the same filter as in OnPointerDown, so a press and its release are either both
		// forwarded or both ignored for a given pointer.
		if(ped.pointerId != 0 && ped.pointerId != -1){return;};
		
		eventPointerUp.Invoke();
	}
	



}
