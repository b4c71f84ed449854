/*
 * Ball passes collisions with Fail-tagged objects to its Character, but only in the GAME state and
 * only while the character is not already game over.
 */
using UnityEngine;

namespace QuaroRio.Application.Entities
{
	public class Ball : Element 
	{
		public Character character;
		public Collider collider;

		protected override void OnCollisionEnter(Collision collision)
		{
			switch (collision.gameObject.tag)
			{
				case "Fail":
					if (controller.state == Controller.State.GAME)
					{
						if (!character.gameOver)
						{
							character.OnFail(collision);
						}
					}
					break;
			}
		}

		public void SetEndCollider (bool enabled) 
		{
			collider.enabled = enabled;
		}
	}
}
