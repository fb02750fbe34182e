/*
 * Pickup that, on any trigger contact, adds a snake node in its own color, removes its avatar and
 * plays the rainbow or normal collect sound; its color, which may be Rainbow, is chosen at start.
 */
using UnityEngine;

namespace SnakeColorRun
{
	public class ColorFood : MonoBehaviour
	{
		public ColorSprite colorSprite;
		public GameObject avatar;
		void Start()
		{
			var game = GameManager.instance;
			string tag = game.config.RandomFoodColor();
			colorSprite.SetColor(tag);
			if (!avatar) avatar = this.gameObject;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			Debug.Log("Hit: " + other.name);
			var game = GameManager.instance;
			game.snake.CreateNode(this.tag);
			Destroy(avatar);
			if (this.tag == "Rainbow")
				game.soundManager.RainbowCollect();
			else
				game.soundManager.FoodCollect();
		}
	}
}
