using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a menu type with the object that shows it.
/// </summary>
[Serializable]
public class MenuObject
{
	public MenuType menuType;
	public GameObject menu;
}

/// <summary>
/// The game's main canvas: opens and closes menus, and holds the crosshair, load circle,
/// binocular overlay, black fade and key prompts.
/// </summary>
public class CanvasHelper : MonoBehaviour
{
	public static event Action<MenuType> MenuOpenEvent;
	public static event Action<MenuType> MenuCloseEvent;

	/// <summary>
	/// The open menu, None when no menu is open.
	/// </summary>
	public static MenuType ActiveMenu { get; private set; }

	[SerializeField]
	List<MenuObject> menus = new List<MenuObject>();

	[SerializeField]
	Image loadCircle;

	/// <summary>
	/// One object per AimSprite value, in the enum's order.
	/// </summary>
	[SerializeField]
	GameObject[] aimSprites;

	public GameObject binocularImage;
	public FadeImage genericBlackFade;
	public DisplayTextManager displayTextManager;

	void Awake()
	{
		ComponentManager<CanvasHelper>.Value = this;
		ActiveMenu = MenuType.None;
	}

	public void OpenMenu(MenuType menuType)
	{
		GameObject menu = GetMenu(menuType);
		if (menu != null)
			menu.SetActive(true);

		ActiveMenu = menuType;
		// Menus are used with the mouse, so the cursor shows while one is open.
		Helper.SetCursorVisibleAndLockState(true, CursorLockMode.None);

		if (MenuOpenEvent != null)
			MenuOpenEvent(menuType);
	}

	public void CloseMenu(MenuType menuType)
	{
		GameObject menu = GetMenu(menuType);
		if (menu != null)
			menu.SetActive(false);

		// Closing a menu that is not the open one leaves the open one as it is.
		if (ActiveMenu != menuType)
			return;

		ActiveMenu = MenuType.None;
		Helper.SetCursorVisibleAndLockState(false, CursorLockMode.Locked);

		if (MenuCloseEvent != null)
			MenuCloseEvent(menuType);
	}

	/// <summary>
	/// Shows the load circle filled to the given amount (0 to 1).
	/// </summary>
	public void SetLoadCircle(float fillAmount)
	{
		loadCircle.gameObject.SetActive(true);
		loadCircle.fillAmount = fillAmount;
	}

	public void SetLoadCircle(bool state)
	{
		loadCircle.gameObject.SetActive(state);
		if (!state)
			loadCircle.fillAmount = 0;
	}

	public void SetAimSprite(AimSprite aimSprite)
	{
		for (int i = 0; i < aimSprites.Length; i++)
			aimSprites[i].SetActive(i == (int)aimSprite);
	}

	GameObject GetMenu(MenuType menuType)
	{
		foreach (MenuObject menuObject in menus)
		{
			if (menuObject.menuType == menuType)
				return menuObject.menu;
		}
		return null;
	}
}
