/*
 * Hides this object's Canvas while any menu is open. It listens to CanvasHelper's menu events from
 * Start until OnDestroy, and on a close it re-enables the canvas only when no menu is still
 * active.
 */
using UnityEngine;

public class CanvasDisabler : MonoBehaviour
{
	void Start()
	{
		CanvasHelper.MenuOpenEvent += CanvasHelper_MenuOpenEvent;
		CanvasHelper.MenuCloseEvent += CanvasHelper_MenuCloseEvent;
	}

	void OnDestroy()
	{
		CanvasHelper.MenuOpenEvent -= CanvasHelper_MenuOpenEvent;
		CanvasHelper.MenuCloseEvent -= CanvasHelper_MenuCloseEvent;
	}

	void CanvasHelper_MenuOpenEvent(MenuType menuType)
	{
		GetComponent<Canvas>().enabled = false;
	}

	void CanvasHelper_MenuCloseEvent(MenuType menuType)
	{
		GetComponent<Canvas>().enabled = CanvasHelper.ActiveMenu == MenuType.None;
	}
}
