/*
 * Sets the image's width to a fraction of the span from length[0] to length[1], with the height
 * fixed at 24.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	public int[] length;

	public Image image;

	public void SetFloat(float precent)
	{
		if (precent >= 1f)
		{
			// Values of 1 or more give the full span.
			int fullWidth = length[1] - length[0];
			if (image)
			{
				image.rectTransform.sizeDelta = new Vector2(fullWidth, 24f);
			}
		}
		else
		{
			int fullWidth = length[1] - length[0];
			float width = fullWidth * precent;
			if (image)
			{
				image.rectTransform.sizeDelta = new Vector2(width, 24f);
			}
		}
	}
}
