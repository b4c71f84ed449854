using System.Collections.Generic;
using QuaroRio.Entities;

namespace QuaroRio.Application.Misc
{
	public class DisplayStoreRow : Node
	{
		public List<DisplayStoreElement> mItem;

		/// <summary>
		/// Rows with one tile keep their set position; with more, tiles are spaced a quarter of the
		/// design width apart, centred in each slot, so four fill the row.
		/// </summary>
		protected override void OnCreate()
		{
			if (mItem.Count > 1)
			{
				var width = Settings.GetDesignResolutionWidth()/4f;
				var i = 0;
				
				foreach (var item in mItem)
				{
					Node_Position.SetPositionX(item, width*i + width/2f);
					i++;
				}
			}
		}

		public void Clear()
		{
			foreach (var item in mItem)
			{
				item.Destroy(true);
			}
		}

		public void OnUpdateData()
		{
			foreach (var item in mItem)
			{
				// Only the tiles the store created hold an item (a last row may be part full).
				if (((Node)item).states.create)
				{
					item.OnUpdateData();
				}
			}
		}
	}
}
