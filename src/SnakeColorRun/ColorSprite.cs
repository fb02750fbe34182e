/*
 * Applies a color tag to an object: it sets the GameObject tag and tints the sprite with the
 * current theme's color for that tag. For Rainbow it also swaps in the rainbow sprite and removes
 * any RandomSprite component.
 */
using UnityEngine;

namespace SnakeColorRun
{
	public class ColorSprite : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;
		[HideInInspector]
		public Color color;
		public Sprite rainbowSprite;

		public void SetColor(string tag)
		{
			this.tag = tag;
			color = GameManager.instance.themeManager.CurrentTheme.GetColor(tag);
			if (!spriteRenderer) spriteRenderer = GetComponent<SpriteRenderer>();
			spriteRenderer.color = color;
			if (tag == "Rainbow")
			{
				spriteRenderer.sprite = rainbowSprite;
				var randomSpr = GetComponent<RandomSprite>();
				if (randomSpr) Destroy(randomSpr);
			}

		}
	}
}
