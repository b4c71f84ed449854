/*
 * Store item data and its persistence. State, mission count and video count are saved under keys
 * built from the numeric type and index, such as "store.element.1.5.state" for ball 5, and Reset
 * reads them back. When changes go through ChangeState, each type keeps a single selected item.
 */
using System;
using UnityEngine;
using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
	[Serializable]
	public class Item
	{
		public enum State {NONE, NORMAL, SELECTED, LOCKED}
		public enum Action {NONE, RANDOM, FACEBOOK, INSTAGRAM,  TWITTER, YOUTUBE}
		public enum Category {NONE, SOCIAL, CURRENCY, FLAG, VIDEO, MISSION, STAGE}
		public enum Type {NONE, BALL, SKIN, SONG, RUBY}

		public State state;
		public Action  action;
		public Category category;
		public Type type;
		public int index;
		public int price;
		public int missions;
		public int video;
		public int ruby;
		public int update;
		public int stage;
		public string name;
		
		/// <summary>
		/// When the new state is SELECTED, the method walks every item the store controller holds.
		/// Demoted items save with recursive set, so only the outer call flushes storage, and it
		/// does so once.
		/// </summary>
		public virtual void ChangeState(Controller controller, State state, bool recursive = false)
		{
			this.state = state;
			
			if (this.state == State.SELECTED)
			{
				foreach (var categories in controller.controllers.store.GetTypes())
				{
					foreach (var category in categories)
					{
						foreach (var element in category)
						{
							if (element.type == type && (element.state == State.SELECTED && element != this))
							{
								element.ChangeState(controller, State.NORMAL, true);
							}
						}	
					}
				}
			}
			
			Save(recursive);
		}

		/// <summary>
		/// A stored state of NONE (0) counts as nothing saved and leaves the current fields.
		/// Otherwise state, missions and video all come from storage.
		/// </summary>
		public virtual void Reset()
		{
			var state = (State) Storage.GetInt(string.Format("store.element.{0}.{1}.state", (int) type, index));
			var missions = Storage.GetInt(string.Format("store.element.{0}.{1}.missions", (int) type, index));
			var video = Storage.GetInt(string.Format("store.element.{0}.{1}.video", (int) type, index));
			
			if (state > 0)
			{
				this.state = state;
				this.missions = missions;
				this.video = video;
			}
		}

		/// <summary>
		/// Only state, missions and video are stored. With recursive set, these writes wait for a
		/// later Storage.Save.
		/// </summary>
		public virtual void Save(bool recursive = false)
		{
			Storage.SetInt(string.Format("store.element.{0}.{1}.state", (int) type, index), (int) state);
			Storage.SetInt(string.Format("store.element.{0}.{1}.missions", (int) type, index), missions);
			Storage.SetInt(string.Format("store.element.{0}.{1}.video", (int) type, index), video);
			
			if (!recursive)
			{
				Storage.Save();
			}
		}
	}
}
