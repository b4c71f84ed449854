/*
 * A badge node whose text shows the number that matters for the item's lock. That is the price for
 * currency items, the videos left for video items, and a difference against the player's progress
 * for mission and stage items.
 */
using QuaroRio.Application.Entities;
using QuaroRio.Entities;

namespace QuaroRio.Application.Misc
{
	public class DisplayStoreElementState : Entity
	{
		[UnityEngine.Header("DisplayStoreElementState references")]
		public Texts text;
		
		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Creates the node before filling its text; other categories leave the text unchanged. A
		/// stage item with stage 10 shows 3 at level 7 and 2 at level 12.
		/// </summary>
		public virtual void Create(Item item)
		{
			base.Create(true);
			
			switch (item.category)
			{
				case Item.Category.CURRENCY:
				{
					text.SetData(item.price);
					break;
				}
				case Item.Category.VIDEO:
				{
					text.SetData(item.video);
					break;
				}
				case Item.Category.MISSION:
				{
					if (item.missions > controller.controllers.mission.GetCompleteMissions())
					{
						text.SetData(item.missions - controller.controllers.mission.GetCompleteMissions());
					}
					else
					{
						text.SetData(item.price);
					}
					break;
				}
				case Item.Category.STAGE:
				{
					if (item.stage > controller.counter.values.level)
					{
						text.SetData(item.stage - controller.counter.values.level);
					}
					else
					{
						text.SetData(controller.counter.values.level - item.stage);
					}
					break;
				}
			}
		}
	}
}
