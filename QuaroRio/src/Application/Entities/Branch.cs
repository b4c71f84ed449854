/*
 * Element that re-parents itself under the environment's parent when created and ignores colour
 * updates.
 */
using UnityEngine;

namespace QuaroRio.Application.Entities
{
	public class Branch : Element 
	{
		protected override void OnCreate()
		{
			base.OnCreate();
            this.SetParent(controller.environment.parent, false);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected override void UpdateColor()
		{

		}
	}
}
