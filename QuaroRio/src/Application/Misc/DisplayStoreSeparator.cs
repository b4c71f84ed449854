/*
 * A section header in the store list, centred at half the design resolution width. It labels its
 * category and shows two item counts from the store controller for its type and category.
 */
using System;
using QuaroRio.Application.Entities;
using QuaroRio.Entities;

using Text = UnityEngine.UI.Text;

namespace QuaroRio.Application.Misc
{
	public class DisplayStoreSeparator : Entity
	{
		[Serializable]
		public struct Texts
		{
			public QuaroRio.Entities.Texts name;
			public QuaroRio.Entities.Texts count;
		}

		[UnityEngine.Header("DisplayStoreSeparator references")]
		public Texts texts;

		protected Item.Category category;
		protected Item.Type type;

		protected override void OnCreate()
		{
			base.OnCreate();

			float width = Settings.GetDesignResolutionWidth();
			
			Node_Position.SetPositionX(this, width/2f);
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// The label is fixed per category; STAGE and NONE have no case and keep whatever text was
		/// set before. The count is fetched first with the true flag and then without it, and both
		/// are passed in that order.
		/// </summary>
		public virtual void OnUpdateData()
		{
			switch (category)
			{
				case Item.Category.SOCIAL:
				{
					texts.name.SetText("社会球");
					break;
				}
				case Item.Category.CURRENCY:
				{
					texts.name.SetText("通用球");
					break;
				}
				case Item.Category.VIDEO:
				{
					texts.name.SetText("视频球");
					break;
				}
				case Item.Category.FLAG:
				{
					texts.name.SetText("旗帜球");
					break;
				}
				case Item.Category.MISSION:
				{
					texts.name.SetText("挑战球");
					break;
				}
			}

			texts.count.SetData(controller.controllers.store.GetItemsCount(type, category, true),controller.controllers.store.GetItemsCount(type, category));
		}

		/// <summary>
		/// Each setter redraws at once, so setting the type and then the category redraws twice,
		/// the first time with the old category.
		/// </summary>
		public virtual void SetType(Item.Type type)
		{
			this.type = type;
			OnUpdateData();
		}

		public virtual void SetCategory(Item.Category category)
		{
			this.category = category;
			OnUpdateData();
		}
	}
}
