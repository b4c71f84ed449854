/*
 * An entity whose SetSprite assigns one sprite picked at random from its sprites list; creation
 * and destruction only defer to the base class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
	public class WheelParticle : Entity
	{
		[Header("WheelParticle sprites")]
		public List<Sprite> sprites;

		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public virtual void SetSprite()
		{
			Node_Misc.SetSprite(this, ListExtensions.Random(sprites));
		}
	}
}
