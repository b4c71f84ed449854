using UnityEngine;
using System;
using System.Collections.Generic;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace QuaroRio.Platform {
	public class Services {
		[System.Serializable]
		public struct Leaderboards {
			public List<string> ios;
			public List<string> android;
		}

		[System.Serializable]
		public struct Settings {
			public Leaderboards leaderboards;

		}

		private static bool connectAttempted = false;

		public static void ShowLeaderboard(int index) {
			Connect(false, delegate(bool state) {
			});


		}

		/// <summary>
		/// The callback runs only after a successful sign-in; on failure it is never called.
		/// </summary>
		public static void ShowLeaderboards(Action<bool> action = null) {
			Connect(false, delegate(bool state) {
				if(state == true) {
					Social.ShowLeaderboardUI();

					if(action != null) {
						action(true);
					}
				}
			});
		}

		/// <summary>
		/// Uses automatic sign-in, so once a first attempt has happened this reports only while the
		/// user is signed in.
		/// </summary>
		public static void UpdateLeaderboard(int index, long value, Action<bool> action = null) {
			Connect(true, delegate(bool state) {
				if(state == true) {
					Social.ReportScore(value,QuaroRio.Settings.GetServicesLeaderboardID(index),delegate(bool res) {
						if(action != null) {
							action(res);
						}

						Debug.Log("Update Leadboard"+QuaroRio.Settings.GetServicesLeaderboardID(index)+res.ToString());
					});
				}
			});
		}

		public static void ClearLeaderboards() {
			Connect(false, delegate(bool state) {
				
			});
		}

		public static void ShowAchievements() {
			Connect(false, delegate(bool state) {
				if(state == true) {
					Social.ShowAchievementsUI();
				}
			});
		}

		/// <summary>
		/// value is passed straight to ReportProgress; same automatic sign-in rule as
		/// UpdateLeaderboard applies.
		/// </summary>
		public static void UpdateAchievement(string id, double value, Action<bool> action = null) {
			Connect(true, delegate(bool state) {
				if(state == true) {
					Social.ReportProgress(id, value, delegate(bool res) {
						if(action != null) {
							action(res);
						}
					});
				}
			});
		}

		public static void ClearAchievements() {
			Connect(false, delegate(bool state) {
				
			});
		}

		/// <summary>
		/// With automatic true, only the first call ever reaches sign-in; later automatic calls
		/// do not try again and report whether the user is signed in, so background score and
		/// achievement reports skip silently while signed out.
		/// </summary>
		public static void Connect(bool automatic, Action<bool> action = null) {
			if(automatic == true && connectAttempted == true) {
				if(action != null) {
					action(State());
				}
			}else{
				// Set before authentication finishes, so a failed or cancelled first sign-in still
				// blocks later automatic attempts; only a manual call (automatic false) retries.
				connectAttempted = true;

				PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

				// Runs again on every call that passes the guard, not only the first.
				PlayGamesPlatform.InitializeInstance(config);
				// Activate the Google Play Games platform
				PlayGamesPlatform.Activate();

				// Already signed in, so the callback fires at once without showing the sign-in
				// flow.
				if(State() == true) {
					if(action != null) {
						action(true);
					}
				}else{
					Social.localUser.Authenticate(delegate(bool state) {
						if(action != null) {
							action(state);
						}
					});
				}
			}
		}

		public static void Disconnect() {
		}

		public static bool State() {
			return Social.localUser.authenticated;
		}
	}
}
