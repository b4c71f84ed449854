/*
 * Builds analytics events by topic. Each nested builder fills a string dictionary of parameters
 * and passes it, with an event name, to Events.Send. Events.Send reads the firebase and unity
 * flags from QuaroRio.Settings.GetTrackerSettings() and calls the per-backend handler for each
 * enabled one. The Unity handler copies the parameters into an object-typed dictionary and posts
 * them through Unity Analytics. Song and ad builders add a progress percentage computed from the
 * game controller, and BuildUserProperties reads counters kept by TrackCounter. The builders hold
 * no state, so every call reads settings and controller values afresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuaroRio.Platform {

	public class Tracker {
		[Serializable]
		public class Settings {
			/// <summary>
			/// Events reads these flags on every send; with both left at their default false, no
			/// backend handler is called.
			/// </summary>
			public bool firebase = false;
			public bool unity = false;
		}

		public static class AbTest {
			/// <summary>
			/// Sends an "abtesting" event whose name, sample and description keys carry the three
			/// arguments exactly as given.
			/// </summary>
			public static void Send(string name, string sample, string desc)
			{
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("name", name);
				parameters.Add("sample", sample);
				parameters.Add("description", desc);
				Events.Send("abtesting", parameters);
			}
		}

		public static class CurrencyIncome {
			public static void Send(CurrencyIncomeType type, int value)
			{
			}
		}

		public class ShareEvents {
			/// <summary>
			/// Every field is the literal "n/a", so each share event carries the same four values.
			/// </summary>
			public static void Send() {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("app", "n/a");
				parameters.Add("song_name", "n/a");
				parameters.Add("song_id", "n/a");
				parameters.Add("song_type", "n/a");


				Events.Send("share", parameters);
			}
		}

		public class StatusChange {
			public static void Send() {
			}
		}

		public class IapEvents {
			/// <summary>
			/// Sends "iap_impression" with an empty parameter dictionary, so the Unity path posts
			/// it by name alone.
			/// </summary>
			public static void IapImpression() {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				Events.Send("iap_impression", parameters);

			}
			public static void IapClick(string pack_name, string pack_id, string price) {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("name", pack_name);
				Events.Send("iap_click", parameters);
			}
		}

		public class SongEvents {
            /// <summary>
            /// The event name is the SongFireEvent member name. songname and unlock_type are
            /// lowercased, so both must be non-null. time is added only when it is non-empty, and a
            /// null time fails on Length.
            /// </summary>
            public static void Send(SongFireEvent evt, string songId, string songname, string unlock_type, string time = "") {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("level", songId);
                parameters.Add("name", songname.ToLower());
                parameters.Add("unlock", unlock_type.ToLower());
                if (time.Length > 0)
                {
                    parameters.Add("time", time);
                }
                Events.Send(evt.ToString(), parameters);
			}
			/// <summary>
			/// Uses the same level, name and unlock keys as Send, plus playtime, score, currency
			/// and progress. Progress is the controller's level progress times 100, truncated
			/// toward zero, so 0.456 gives "45".
			/// </summary>
			public static void SongStart(string songId, string songname, string unlock_type, string song_playtime, string score, string currency) {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("level", songId);
				parameters.Add("name", songname.ToLower());
				parameters.Add("unlock", unlock_type.ToLower());
				parameters.Add("playtime", song_playtime);

				parameters.Add("score", score);
				parameters.Add("progress", ((int)(100 * QuaroRio.Settings.GetController ().GetLevelProgress ())).ToString ());
				parameters.Add("currency", currency);

				Events.Send("song_start", parameters);
            }

			/// <summary>
			/// Mirrors SongStart field for field and differs only in the event name "song_result".
			/// </summary>
			public static void SongResult(string songId, string songname, string unlock_type, string song_playtime, string score, string currency) {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("level", songId);
				parameters.Add("name", songname.ToLower());
				parameters.Add("unlock", unlock_type.ToLower());
				parameters.Add("playtime", song_playtime);
				parameters.Add("score", score);
				parameters.Add("progress", ((int)(100 * QuaroRio.Settings.GetController ().GetLevelProgress ())).ToString ());
				parameters.Add("currency", currency);

				Events.Send("song_result", parameters);
			}

			/// <summary>
			/// Reports song_time under the key "playtime" and adds the obstacle and challenge;
			/// unlike SongStart, it carries no currency.
			/// </summary>
			public static void SongFail(string songId, string songname, string unlock_type, string song_time, string song_obstacle, string challenge, string score) {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("level", songId);
				parameters.Add("name", songname.ToLower());
				parameters.Add("unlock", unlock_type.ToLower());
				parameters.Add("playtime", song_time);
				parameters.Add("challenge", challenge);
				parameters.Add("song_obstacle", song_obstacle);
				parameters.Add("score", score);
				parameters.Add("progress", ((int)(100 * QuaroRio.Settings.GetController ().GetLevelProgress ())).ToString ());

				Events.Send("song_fail", parameters);
			}
		}

		public class AdsEvents {
			/// <summary>
			/// A null or empty reward is left out rather than sent blank, while progress is always
			/// added.
			/// </summary>
			public static void Send(AdsEvent adsEvent, string reward = "") {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				if (reward != null && reward.Length > 0) {
					parameters.Add("reward", reward);
				}

				parameters.Add("progress", ((int)(100 * QuaroRio.Settings.GetController ().GetLevelProgress ())).ToString ());
				Events.Send(adsEvent.ToString(), parameters);
			}

			/// <summary>
			/// Copies the caller's keys into a fresh dictionary, so source itself is not modified,
			/// then appends progress. Add throws ArgumentException if source already holds a
			/// "progress" key.
			/// </summary>
			public static void Send(AdsEvent adsEvent, Dictionary <string, string> source) {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				foreach (KeyValuePair<string, string> entry in source)
				{
					if (!parameters.ContainsKey(entry.Key))
					{
						parameters.Add(entry.Key, entry.Value);
					}
					else
					{
						if (!QuaroRio.Settings.IsApplicationLogsDisabled())
						{
							Debug.Log("event_key:" + entry.Key);
						}                        
					}
				}

				parameters.Add("progress", ((int)(100 * QuaroRio.Settings.GetController ().GetLevelProgress ())).ToString ());
				Events.Send(adsEvent.ToString(), parameters);
			}
		}

		public class ItemEvents {
			/// <summary>
			/// A null or empty itemName falls back to itemid. price defaults to -1 and is then sent
			/// as the string "-1", and item_reason is the ItemEvent member name.
			/// </summary>
			public static void ItemBuy(ItemEvent itemEvent, string itemName, string itemType, string itemid, int price = -1) {
				if (itemName == null || itemName.Length <= 0) {
					itemName = itemid;
				}

				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("item_name", itemName);
				parameters.Add("item_type", itemType);
				parameters.Add("item_id", itemid);
				parameters.Add("item_value", price.ToString ());
				parameters.Add("item_reason", itemEvent.ToString());

				Events.Send("item_buy", parameters);
			}

			/// <summary>
			/// Uses the shorter keys name and type; itemid serves here only as the fallback name.
			/// </summary>
			public static void ItemUsage(string itemName, string itemType, string itemid) {
				if (itemName == null || itemName.Length <= 0) {
					itemName = itemid;
				}

				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("name", itemName);
				parameters.Add("type", itemType);

				Events.Send("item_usage", parameters);
			}
		}

		public class LevelEvents {
			/// <summary>
			/// Sends the level number as a decimal string under the key "value" in a "level_up"
			/// event.
			/// </summary>
			public static void Send(int level) {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("value", level.ToString());

				Events.Send("level_up", parameters);
			}			
		}

		public class Events {

			/// <summary>
			/// Builds a snapshot of user-level properties with every value as a string. Most
			/// entries are TrackCounter totals. Screen, play time and currency come from the
			/// controller, and ccol is current minus starting currency. session_duration is
			/// Time.unscaledTime in seconds, and song_buy is the stored count plus one, so a stored
			/// 2 reports "3".
			/// </summary>
			private static Dictionary<string, string> BuildUserProperties() {
				return new Dictionary<string, string>{
					{ UserKey.session.ToString(), TrackCounter.GetCounter(CountType.session)+ string.Empty },
					{ UserKey.screen.ToString(), QuaroRio.Settings.GetController().GetScreenName() },
					{ UserKey.play_time.ToString(), QuaroRio.Settings.GetController().GetPlayTime() + string.Empty },	
					{ UserKey.ab.ToString(), "n/a" },
					{ UserKey.bannerads_show.ToString(), TrackCounter.GetCounter(CountType.pro_bad_imp) + string.Empty },		
					{ UserKey.bannerads_click.ToString(), TrackCounter.GetCounter(CountType.pro_bad_click) + string.Empty },		
					{ UserKey.fullads_show.ToString(), TrackCounter.GetCounter(CountType.pro_fad_imp) + string.Empty },		
					{ UserKey.fullads_click.ToString(), TrackCounter.GetCounter(CountType.pro_fad_click) + string.Empty },		
					{ UserKey.fullads_finish.ToString(), TrackCounter.GetCounter(CountType.pro_fad_finish) + string.Empty },		
					{ UserKey.videoads_show.ToString(), TrackCounter.GetCounter(CountType.pro_rad_imp) + string.Empty },		
					{ UserKey.videoads_click.ToString(), TrackCounter.GetCounter(CountType.pro_rad_click) + string.Empty },		
					{ UserKey.videoads_finish.ToString(), TrackCounter.GetCounter(CountType.pro_rad_finish) + string.Empty },		
					{ UserKey.song_start.ToString(), TrackCounter.GetCounter(CountType.pro_song_start) + string.Empty },		
					{ UserKey.song_end.ToString(), TrackCounter.GetCounter(CountType.pro_song_end) + string.Empty },		
					{ UserKey.cown.ToString(), QuaroRio.Settings.GetController().GetCurrency() + string.Empty },		
					{ UserKey.ccol.ToString(), QuaroRio.Settings.GetController().GetCurrency()-QuaroRio.Settings.GetController().GetBeginCurrency() + string.Empty },		
					{ UserKey.session_duration.ToString(), Time.unscaledTime + string.Empty },
                    { UserKey.song_buy.ToString(), TrackCounter.GetCounter(CountType.song_buy)+1 + string.Empty },
                    { UserKey.lvl.ToString(), TrackCounter.GetCounter(CountType.lvl) + string.Empty },
                    { UserKey.iapltv.ToString(), TrackCounter.GetCounter(CountType.iapltv) + string.Empty },
                };
			}

			/// <summary>
			/// Each enabled flag triggers its own per-backend Send. With both flags set, the
			/// handler runs twice, once per backend.
			/// </summary>
			public static void Send(string name, string value) {
			
				if (QuaroRio.Settings.GetTrackerSettings().firebase == true) {
					Send(TrackType.FIREBASE, name, value);
				}

				if (QuaroRio.Settings.GetTrackerSettings().unity == true) {
					Send(TrackType.UNITY, name, value);
				}
			}

			/// <summary>
			/// Routes like Send(string, string), with the event name taken from the FireEvent
			/// member name.
			/// </summary>
			public static void Send(FireEvent fireEvent, string value = "") {
				if (QuaroRio.Settings.GetTrackerSettings().firebase == true) {
					Send(TrackType.FIREBASE, fireEvent.ToString(), value);
				}

				if (QuaroRio.Settings.GetTrackerSettings().unity == true) {
					Send(TrackType.UNITY, fireEvent.ToString(), value);
				}
			}

			/// <summary>
			/// Wraps a single value into a one-entry dictionary keyed by the event name itself, so
			/// name "x" with value "1" becomes {"x": "1"}.
			/// </summary>
			public static void Send(TrackType type, string name, string value) {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add(name, value);

				Send(type, name, parameters);
			}

			/// <summary>
			/// Main entry point for the builders above; it routes one parameter dictionary to each
			/// enabled backend.
			/// </summary>
			public static void Send(string name, Dictionary <string, string> parameters) {
				if (QuaroRio.Settings.GetTrackerSettings().firebase == true) {
					Send(TrackType.FIREBASE, name, parameters);
				}

				if (QuaroRio.Settings.GetTrackerSettings().unity == true) {
					Send(TrackType.UNITY, name, parameters);
				}
			}

			/// <summary>
			/// The per-backend handler copies the entries into a new dictionary before using them.
			/// </summary>
			private static void Send(TrackType type, string name, Dictionary <string, string> parameters) {
					
				if (type == TrackType.FIREBASE) {
					Dictionary < string, string > unique = new Dictionary<string, string>();
					foreach (KeyValuePair <string, string> entry in parameters)
					{
						if (!unique.ContainsKey(entry.Key))
						{
							unique.Add(entry.Key, entry.Value);
						}
						else
						{
							if(!QuaroRio.Settings.IsApplicationLogsDisabled()){
								Debug.Log("event_key:"+entry.Key);
							}
						}
					}

				} else if (type == TrackType.UNITY) {
					// Unity Analytics CustomEvent takes IDictionary<string, object>, so the string
					// values are copied into an object-typed dictionary.
					Dictionary < string, object> unique = new Dictionary<string, object>();
					foreach (KeyValuePair <string, string> entry in parameters)
					{
						if (!unique.ContainsKey(entry.Key))
						{
							unique.Add(entry.Key, entry.Value);
						}
						else
						{
							if(!QuaroRio.Settings.IsApplicationLogsDisabled()){
							Debug.Log("event_key:"+entry.Key);
							}
						}
					}

					BuildUserProperties ();
					// Posts the event by name with the copied parameters through Unity Analytics.
					UnityEngine.Analytics.Analytics.CustomEvent(name, unique);
				}
			}
		
		}


  	}
}
