using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full screen image whose alpha fades, such as the black fade of the binoculars.
/// </summary>
public class FadeImage : MonoBehaviour
{
	[SerializeField]
	Image image;

	public void SetAlpha(float alpha)
	{
		Color color = image.color;
		color.a = alpha;
		image.color = color;
	}

	/// <summary>
	/// Moves the alpha toward the target by speed per second, one step a frame.
	/// </summary>
	public IEnumerator FadeToAlpha(float alpha, float speed)
	{
		while (image.color.a != alpha)
		{
			SetAlpha(Mathf.MoveTowards(image.color.a, alpha, speed * Time.deltaTime));
			yield return null;
		}
	}
}
