/*
 * Forwards a pointer click on a save list entry to OnSelectCallback with that entry's saveId.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SaveSlot : MonoBehaviour, IPointerClickHandler
{
	public Action<string> OnSelectCallback;

	public string saveId;
	public Image baseImage;
	public Selectable selectable;

	public void OnPointerClick(PointerEventData eventData)
	{
		OnSelectCallback(saveId);
	}
}
