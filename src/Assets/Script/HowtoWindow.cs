/*
 * Picks a random help page sprite, from tyu1 to tyu plus MAX_PAGE_TUTORIAL.
 */
using UnityEngine;

public class HowtoWindow : MonoBehaviour
{
	public UISprite howtoSprite;

	void SetMessageLabel()
	{
		int r = Random.Range (0, Constants.MAX_PAGE_TUTORIAL) + 1;
		howtoSprite.spriteName = "tyu" + r;
	}
}
