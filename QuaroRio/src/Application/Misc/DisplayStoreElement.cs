/*
 * Renders one store item as a clickable tile and turns clicks into selection, unlocking or
 * purchase attempts, depending on the item's state and category. SetItem stores the Item and calls
 * OnUpdateData, which rebuilds the tile's frames, badges and preview from the item's current
 * fields. State changes go through ChangeState, which updates and persists the Item and then asks
 * the store screen to refresh. A click on a locked item may spend currency, play a rewarded video
 * or open a social page before the unlock popup selects the item.
 */
using System;
using DG.Tweening;
using UnityEngine;

using QuaroRio.Application.Entities;
using QuaroRio.Audio;
using QuaroRio.Entities;
using QuaroRio.Platform;

using Button = QuaroRio.Entities.Button;
using Random = System.Random;
using Text = UnityEngine.UI.Text;

namespace QuaroRio.Application.Misc
{
	public class DisplayStoreElement : Button
	{
		/// <summary>
		/// Overlay nodes on the tile. The normal and select nodes are the frames for unselected and
		/// selected items, and update marks items whose update field is 1. The rest are lock badges
		/// chosen by category or social action; several of them fill their text from the item
		/// through DisplayStoreElementState.Create.
		/// </summary>
		[Serializable]
		public struct States
		{
			public DisplayStoreElementState random;
			public DisplayStoreElementState facebook;
			public DisplayStoreElementState instagram;
			public DisplayStoreElementState twitter;
			public DisplayStoreElementState youtube;
			public DisplayStoreElementState currency;
			public DisplayStoreElementState video;
			public DisplayStoreElementState flag;
			public DisplayStoreElementState mission;
			public DisplayStoreElementState normal;
			public DisplayStoreElementState select;
			public DisplayStoreElementState update;
			public DisplayStoreElementState stage;
		}
		
		[Serializable]
		public struct Audio
		{
			public AudioSource cancel;
			public AudioSource error;
			public AudioSource selected;
		}

		/// <summary>
		/// Preview nodes for the item itself: random spins for random-action items, ball and plate
		/// show ball and skin textures, and song is given the whole item.
		/// </summary>
		[Serializable]
		public struct Elements
		{
			public Node random;
			public Node ball;
			public Node plate;
			public DisplaySongElement song;
		}
		
		[Header("Entity references")]
		public Controller controller;
		
		[Header("DisplayStoreElement references")]
		public States states;
		public Elements elements;
		
		[Header("DisplayStoreElement audio references")]
		public Audio audio;
		
		/// <summary>
		/// The item this tile draws and changes. OnPointerClick and OnUpdateData read it directly,
		/// so SetItem has to run before either of them.
		/// </summary>
		public Item item;
		
		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// A selected item starts play with it, a normal item becomes selected, and a locked item
		/// goes through the unlock paths below.
		/// </summary>
		protected override void OnPointerClick()
		{
			base.OnPointerClick();
			switch (item.state)
			{
				case Item.State.SELECTED:
				{
					controller.environment.UpdateIndexes();
					// Songs and skins start a game at once. The store closes, the character is
					// removed, and the game state is entered only when the song download callback
					// runs. Other types just close the store.
					if (item.type == Item.Type.SONG || item.type == Item.Type.SKIN)
					{
						controller.screens.store.Hide();
						controller.character.Destroy(true);
						controller.controllers.songs.DownloadSong(() =>
						{
							controller.counter.nextLevel = false;
							controller.state = Controller.State.NONE;
							controller.ChangeState(Controller.State.GAME);
						});
					}
					else
					{
						controller.screens.store.Hide();
					}
					break;
				}
				case Item.State.NORMAL:
				{
					// Through Item.ChangeState, selecting saves the item and demotes any other
					// selected item of the same type; this happens before the indexes are
					// refreshed.
					ChangeState(Item.State.SELECTED);
					controller.environment.UpdateIndexes();
					Sound.Play(audio.selected);
					break;
				}
				case Item.State.LOCKED:
				{
					if (item.category != Item.Category.SOCIAL)
					{
						// Rewarded videos come first. Each completed ad takes one from the item's
						// video count, saves it and redraws the tile. The second callback shows
						// the process popup while its flag is true and hides it otherwise. The
						// mission, stage and price checks below apply only once the count reaches
						// 0.
						if (item.video > 0)
						{
							Ad.Show(Ad.Type.VIDEO, state =>
							{
								if (state)
								{
									item.video -= 1;
									item.Save();
									OnUpdateData();
								}
							}, state =>
							{
								if (state)
								{
									controller.popups.process.Show();
								}
								else
								{
									controller.popups.process.Hide();
								}
							});
						}
						else
						{
							// Both requirements must hold, or the click does nothing: no sound and
							// no shake. Stage uses a strict comparison, so an item with stage 5
							// needs level 6 or higher.
							if (item.missions <= controller.controllers.mission.GetCompleteMissions() && item.stage < controller.counter.values.level)
							{
							
								if (controller.counter.values.currency >= item.price)
								{
									// Currency is deducted and the counter saved at once. The item
									// becomes selected only when the unlock popup calls back.
									controller.counter.OnCurrency(-item.price);
									controller.popups.unlock.index.Show(item.index, item.type, () => { ChangeState(Item.State.SELECTED); });
									controller.counter.Save();
								}
								else
								{
									// Shakes the tile. The offsets +10, -20, +20 and -10, each
									// over 0.1 s, sum to 0, so the tile ends where it started.
									this.Sequence(Tweener_Move.MoveBy(this, 0.1, 10, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this, 0.1, -20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this, 0.1, 20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this, 0.1, -10, 0).SetEase(Ease.InSine));
								
									// The currency counter repeats the same net-zero shake after a
									// 0.4 s delay.
									controller.counter.currency.Sequence(controller.counter.currency.Delay(0.4), Tweener_Move.MoveBy(controller.counter.currency, 0.1, 10, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(controller.counter.currency, 0.1, -20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(controller.counter.currency, 0.1, 20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(controller.counter.currency, 0.1, -10, 0).SetEase(Ease.InSine));

									// The error sound plays at once and the cancel sound follows
									// 0.5 s later, through a delay sequence on the tile.
									this.Sequence(Tweener_Delay.Delay(this, 0.5), Tweener_Misc.Finish(this, () =>
									{
										Sound.Play(audio.cancel);
									}));
									
									Sound.Play(audio.error);
								}
							}
						}
					}
					else
					{
						// Social items open the publisher page that matches their action; any
						// other action opens nothing. The unlock popup then follows after 0.5 s,
						// with no check of whether the page was visited.
						switch (item.action)
						{
							case Item.Action.FACEBOOK:
							{
								Media.OpenPublisherFacebook();
								break;
							}
							case Item.Action.INSTAGRAM:
							{
								Media.OpenPublisherInstagram();
								break;
							}
							case Item.Action.TWITTER:
							{
								Media.OpenPublisherTwitter();
								break;
							}
							case Item.Action.YOUTUBE:
							{
								Media.OpenPublisherYoutube();
								break;
							}
						}

						controller.Sequence(controller.Delay(0.5), Tweener_Misc.Finish(controller, () =>
						{
							controller.popups.unlock.index.Show(item.index, item.type, () =>
							{
								ChangeState(Item.State.SELECTED);
							});
						}));
					}
					break;
				}
			}
		}

		/// <summary>
		/// The base click sound plays only for selected items. The other states play their own
		/// sounds in OnPointerClick, or none.
		/// </summary>
		protected override void OnPointerClickAudio()
		{
			if (item.state == Item.State.SELECTED)
			{
				base.OnPointerClickAudio();
			}
		}

		/// <summary>
		/// Redraws the tile in stages. Badges and previews are cleared, the frame that no longer
		/// fits is shrunk away, and the matching frame pops in. Locked items then get their lock
		/// badges, and finally previews are rebuilt and animated by state.
		/// </summary>
		public virtual void OnUpdateData()
		{
			ClearBadges();

			// The frame that does not match the state shrinks to scale 0 over 0.2 s and is
			// destroyed when that tween finishes.
			if (item.state == Item.State.SELECTED)
			{
				if (states.normal.states.create)
				{
					states.normal.Sequence(states.normal.Scale(0.2, 0).SetEase(Ease.InSine), Tweener_Misc.Finish(states.normal, () =>
					{
						states.normal.Destroy(true);
					}));
				}
			}
			else
			{
				if (states.select.states.create)
				{
					states.select.Sequence(states.select.Scale(0.2, 0).SetEase(Ease.InSine), Tweener_Misc.Finish(states.select, () =>
					{
						states.select.Destroy(true);
					}));
				}
			}

			if (item.state != Item.State.SELECTED)
			{
				// The normal frame is rebuilt if it is absent or still below full scale, for
				// example partway through its pop-in. It starts at scale 0 and fade 0, then
				// springs to 1 over 0.6 s with an elastic ease.
				if (!states.normal.states.create || Node_Scale.GetScale(states.normal) < 1)
				{
					states.normal.Create(true);
					Node_Scale.SetScale(states.normal, 0);
					Node_Color.SetFade(states.normal, 0);
					Node_Position.SetPosition(states.normal, 0, 0);
					states.normal.Spawn(states.normal.Sequence(states.normal.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), states.normal.Sequence(states.normal.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)));
				}

				if (item.action == Item.Action.RANDOM)
				{
					// ClearBadges has just destroyed the random badge, so random-action items get
					// it again here, 100 units below the centre.
					if (!states.random.states.create || Node_Scale.GetScale(states.random) < 1)
					{
						states.random.Create(true);
						states.random.StopTweens();
						Node_Scale.SetScale(states.random, 0);
						Node_Color.SetFade(states.random, 0);
						Node_Position.SetPosition(states.random, 0, -100);
						states.random.Spawn(states.random.Sequence(states.random.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), states.random.Sequence(states.random.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)));
					}
				}
			}

			switch (item.state)
			{
				case Item.State.NORMAL:
				{
					// A normal item's leftover currency badge fades out while sliding up 100
					// units, then is destroyed.
					if (states.currency.states.create)
					{
						states.currency.Spawn(states.currency.Sequence(states.currency.Fade(0.6, 0).SetEase(Ease.InElastic, 0, 0.6f)), states.currency.Sequence(Tweener_Move.MoveBy(states.currency, 0.6, 0, 100).SetEase(Ease.InElastic, 0, 0.6f), Tweener_Misc.Finish(states.currency, () =>
						{
							states.currency.Destroy(true);
						})));
					}
					break;
				}
				case Item.State.SELECTED:
				{
					states.select.Create(true);
					Node_Scale.SetScale(states.select, 0);
					Node_Color.SetFade(states.select, 0);
					Node_Position.SetPosition(states.select, 0, 0);
					states.select.Spawn(states.select.Sequence(states.select.Scale(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)), states.select.Sequence(states.select.Fade(0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)));
					break;
				}
				case Item.State.LOCKED:
				{
					// Builds the lock badge for the category, passing the item so the badge can
					// show a number. Social items show the badge that matches their action.
					ClearBadges();

					if (item.type == Item.Type.SONG)
					{
						elements.song.Create(item);
					}
				
					switch (item.category)
					{
						case Item.Category.SOCIAL:
						{
							switch (item.action)
							{
								case Item.Action.FACEBOOK:
								{
									states.facebook.Create(true);
									break;
								}
								case Item.Action.INSTAGRAM:
								{
									states.instagram.Create(true);
									break;
								}
								case Item.Action.TWITTER:
								{
									states.twitter.Create(true);
									break;
								}
								case Item.Action.YOUTUBE:
								{
									states.youtube.Create(true);
									break;
								}
							}
							break;
						}
						case Item.Category.CURRENCY:
						{
							states.currency.Create(item);
							break;
						}
						case Item.Category.FLAG:
						{
							states.flag.Create(item);
							break;
						}
						case Item.Category.STAGE:
						{
							// A stage item above the player's level shows the stage badge. Once
							// the level reaches the stage, and only while the controller is in the
							// store state, the unlock popup opens instead. Its callback selects
							// the item unless it is a song.
							if (item.stage > controller.counter.values.level)
							{
								states.stage.Create(item);
							}
							else
							{
								if (controller.state == Controller.State.STORE)
								{
									controller.popups.unlock.index.Show(item.index, item.type, () =>
									{
										if (item.type != Item.Type.SONG)
										{
											ChangeState(Item.State.SELECTED);
										}
									});
								}
							}
							break;
						}
						case Item.Category.VIDEO:
						{
							// A video item with ads left shows the remaining count. At 0, the
							// redraw itself opens the unlock popup, which selects the item.
							if (item.video > 0)
							{
								states.video.Create(item);
							}
							else
							{
								controller.popups.unlock.index.Show(item.index, item.type, () =>
								{
									ChangeState(Item.State.SELECTED);
								});
							}
							break;
						}
						case Item.Category.MISSION:
						{
							// Until enough missions are complete, the mission badge shows how many
							// remain. After that, the currency badge takes over with the price. If
							// it was not already shown, it is placed 100 units down at full
							// opacity, and the mission badge fades out upward and is destroyed.
							if (item.missions > controller.controllers.mission.GetCompleteMissions())
							{
								states.mission.Create(item);
							}
							else
							{
								if (!states.currency.states.create)
								{
									Node_Position.SetPosition(states.currency, 0, -100);
									Node_Color.SetFade(states.currency, 1);
								}
							
								states.currency.Create(item);
								
								if (states.mission.states.create)
								{
									states.mission.Spawn(states.mission.Sequence(states.mission.Fade(0.6, 0).SetEase(Ease.InElastic, 0, 0.6f)), states.mission.Sequence(Tweener_Move.MoveBy(states.mission, 0.6, 0, 100).SetEase(Ease.InElastic, 0, 0.6f), Tweener_Misc.Finish(states.mission, () =>
									{
										states.mission.Destroy(true);
									})));
								}
							}
							break;
						}
					}
					break;
				}
			}
			
			switch (item.state)
			{
				// Normal items stop the preview animations that ran while the item was selected.
				case Item.State.NORMAL:
				{
					elements.random.StopTweens();
					elements.ball.StopTweens();
					elements.plate.StopTweens();
					break;
				}
				case Item.State.SELECTED:
				{
					states.random.Destroy(true);
					break;
				}
				default:
				{
					break;
				}
			}
			
			switch (item.state)
			{
				// Normal and selected items drop every lock badge and the update badge, then
				// rebuild a still preview. Random-action items get a spinning ball texture; other
				// items get a ball, skin plate or song preview by type.
				case Item.State.NORMAL:
				case Item.State.SELECTED:
				{
					states.video.Destroy(true);
					states.flag.Destroy(true);
					states.currency.Destroy(true);
					states.facebook.Destroy(true);
					states.instagram.Destroy(true);
					states.twitter.Destroy(true);
					states.youtube.Destroy(true);
					states.update.Destroy(true);
					states.stage.Destroy(true);
					elements.random.Destroy(true);
					elements.ball.Destroy(true);
					elements.plate.Destroy(true);
					
					if (elements.song)
					{
						elements.song.Destroy(true);
					}
					
					Node_Position.SetPosition(states.normal, 0, 0);
					
					if (item.action == Item.Action.RANDOM)
					{
						elements.random.Create(true);
						Node_Misc.SetTexture(elements.random, "Balls/" + item.index);
						elements.random.Sequence(elements.random.RotateBy(3, 0, -100, 0), Tweener_Misc.Loops(elements.random, LoopType.Incremental));
					}
					else
					{
						switch (item.type)
						{
							case Item.Type.BALL:
							{
								elements.ball.Create(true);
								Node_Misc.SetTexture(elements.ball, "Balls/" + item.index);
								break;
							}
							case Item.Type.SKIN:
							{
								elements.plate.Create(true);
						
								// Skin meshes are indexed from 2002, so item 2005 uses skin scheme
								// 3. The plate texture wraps the stored plate index by that skin's
								// plate count: plateIndex 7 with 3 plates gives "Platform/2005/1".
								var meshIndex = item.index - 2002;
								elements.plate.GetComponent<MeshFilter>().mesh = controller.environment.GetSkinScheme(meshIndex).meshFilter.sharedMesh;
						
								var plateIndex = controller.counter.values.plateIndex % controller.elements.skinPool[meshIndex].plates;
								var path = "Platform/" + item.index + "/" + plateIndex;
								Node_Misc.SetTexture(elements.plate, path);
								
								Node_Rotation.SetRotation(elements.plate, -45, -10, 0);
								break;
							}
							case Item.Type.SONG:
							{
								elements.song.Create(item);
								break;
							}
						}
					}
					break;
				}
				default:
				{
					break;
				}
			}
			
			switch (item.state)
			{
				// Selected items get motion on top of the still preview. The ball spins like the
				// random preview, and the skin plate swings between -60 and 60 on its second
				// rotation axis, 3 s each way, restarting in a loop.
				case Item.State.SELECTED:
				{
					if (item.action != Item.Action.RANDOM)
					{
						switch (item.type)
						{
							case Item.Type.BALL:
							{
								elements.ball.Create(true);
								Node_Misc.SetTexture(elements.ball, "Balls/" + item.index);
								elements.ball.Sequence(elements.ball.RotateBy(3, 0, -100, 0), Tweener_Misc.Loops(elements.ball, LoopType.Incremental));
								break;
							}
							case Item.Type.SONG:
							{
								elements.song.Create(item);
								break;
							}
							case Item.Type.SKIN:
							{
								elements.plate.Create(true);
						
								var meshIndex = item.index - 2002;
								elements.plate.GetComponent<MeshFilter>().mesh = controller.environment.GetSkinScheme(meshIndex).meshFilter.sharedMesh;
						
								var plateIndex = controller.counter.values.plateIndex % controller.elements.skinPool[meshIndex].plates;
								var path = "Platform/" + item.index + "/" + plateIndex;
								Node_Misc.SetTexture(elements.plate, path);
								Node_Rotation.SetRotation(elements.plate, -45, -60, 0);
								elements.plate.Sequence(elements.plate.Rotate(3, -45, 60, 0), elements.plate.Rotate(3, -45, -60, 0), Tweener_Misc.Loops(elements.plate, LoopType.Restart));
								break;
							}
						}
					}
					break;
				}
				case Item.State.LOCKED:
				{
					// Locked items show no ball or plate preview. The update badge appears only
					// when update equals 1, and songs keep their preview.
					elements.ball.Destroy(true);
					elements.plate.Destroy(true);

					if (item.update == 1)
					{
						states.update.Create(true);
					}
					
					if (item.type == Item.Type.SONG)
					{
						elements.song.Create(item);
					}
					break;
				}
				default:
				{
					break;
				}
			}

			if (states.normal.states.create)
			{
				Node_Position.SetPosition(states.normal, 0, 0);
			}
		}

		/// <summary>
		/// Replaces the item and redraws at once, so a reused tile shows the new item immediately.
		/// </summary>
		public virtual void SetItem(Item item)
		{
			this.item = item;
			OnUpdateData();
		}

		public virtual Item GetItem()
		{
			return item;
		}
		
		/// <summary>
		/// Item.ChangeState saves to storage and, for SELECTED, demotes other selected items of the
		/// same type. The store screen is then refreshed so the other tiles show that demotion.
		/// </summary>
		protected virtual void ChangeState(Item.State state)
		{
			item.ChangeState(controller, state);
			controller.screens.store.OnUpdateData(false);
		}

		/// <summary>
		/// Destroys every lock badge and preview but leaves the normal, select and update frames,
		/// which OnUpdateData handles itself. The song preview is tested first because the
		/// reference may be empty.
		/// </summary>
		private void ClearBadges()
		{
			states.video.Destroy(true);
			states.flag.Destroy(true);
			states.currency.Destroy(true);
			states.facebook.Destroy(true);
			states.instagram.Destroy(true);
			states.twitter.Destroy(true);
			states.youtube.Destroy(true);
			states.random.Destroy(true);
			states.mission.Destroy(true);
			states.stage.Destroy(true);
			elements.random.Destroy(true);
			elements.ball.Destroy(true);
			elements.plate.Destroy(true);

			if (elements.song)
			{
				elements.song.Destroy(true);
			}
		}
	}
}
