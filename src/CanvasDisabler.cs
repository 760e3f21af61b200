using UnityEngine;

public class CanvasDisabler : MonoBehaviour
{
	void Start()
	{
		// Subscribes in Start, so menu events raised before the first frame are not seen.
		CanvasHelper.MenuOpenEvent += CanvasHelper_MenuOpenEvent;
		CanvasHelper.MenuCloseEvent += CanvasHelper_MenuCloseEvent;
	}

	void CanvasHelper_MenuOpenEvent(MenuType menuType)
	{
	}

	void CanvasHelper_MenuCloseEvent(MenuType menuType)
	{
	}
}
