/*
 * Swaps a button's colors on hover. Entering reports the hover to a ColorPicker, shows invertImage
 * tinted with the button color and turns the button graphic white; exiting hides the image and
 * restores the button color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorButton : MonoBehaviour 
{	
	public ColorValue colorValues;
	[SerializeField]
	Image invertImage;

	ColorPicker colorPicker;

	public Button Button { get { return button; } }
	Button button;

	void Start()
	{
		button = GetComponent<Button>();
	}

	public void AttachColorPicker(ColorPicker colorPicker)
	{
		this.colorPicker = colorPicker;
	}

	public void OnPointerEnter()
	{
		// Falls back to the nearest parent ColorPicker when AttachColorPicker was not called.
		if (this.colorPicker == null)
		{
			this.colorPicker = GetComponentInParent<ColorPicker>();
		}

		colorPicker.OnButtonHover(this);

		invertImage.gameObject.SetActive(true);
		invertImage.color = colorValues.buttonColor;
		button.targetGraphic.color = Color.white;
	}

	public void OnPointerExit()
	{
		invertImage.gameObject.SetActive(false);
		button.targetGraphic.color = colorValues.buttonColor;
	}
}
