/*
 * Passes a click on a scenario list entry to OnSelectCallback, handing over the slot itself so its
 * def and visuals are reachable.
 */
using Game.Services;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScenarioSlot : MonoBehaviour, IPointerClickHandler
{
	public Action<ScenarioSlot> OnSelectCallback;

	public ScenarioDefinition def;
	public Image baseImage;
	public Selectable selectable;

	public void OnPointerClick(PointerEventData eventData)
	{
		OnSelectCallback(this);
	}
}
