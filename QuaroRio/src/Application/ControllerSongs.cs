/*
 * Builds the song catalogue from a remote config string, or from bundled JSON when that string is
 * empty, and turns each entry into a SongData level. It then loads and controls playback for the
 * level picked by the environment's song index. DownloadSong stores a callback, and LoadSong shows
 * a loading or download popup. When that popup reports back, a short coroutine finishes and runs
 * the stored callback, hiding the popup first if it is still up. Game-state hooks route to Pause
 * or Resume, which call Audio.Music.Fade from the current volume with 0.25 or 0.7.
 */
using QuaroRio.Application.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace QuaroRio.Application
{
    [Beebyte.Obfuscator.Skip]
    public class ControllerSongs : Entity
    {
        public AudioSource audioSource;

        [Serializable]
        public struct Texts {
            public QuaroRio.Entities.Texts time;
        }

        private int MusicID;

        // Runtime
        [HideInInspector]
        public SongList songconfig;
		
		public SongList songlist;
		
        private float timeSeek;

        public Texts texts;
        public List<SongData> levels = new List<SongData>();

        public SongList LoadSongFromText(string text)
        {
            // JsonUtility cannot deserialize a top-level array, so the text is wrapped as an
            // object with a "data" field; for example "[...]" becomes { "data": [...]} and fills
            // SongList.data.
            return JsonUtility.FromJson<SongList>(string.Format("{{ \"{0}\": {1}}}", "data", text));
        }

		
        public void LoadListSong() {
			// The empty default means a missing remote parameter falls through to the bundled
			// "structure.songs" JSON.
			string text = QuaroRio.Platform.Firebase.Parameters.GetString(Settings.GetSongConfig(), string.Empty);
			if (text.Length > 0) {
				songconfig = controller.controllers.songs.LoadSongFromText(text);
			} else {
				songconfig = Json.Get<SongList> ("structure.songs");
			}
			// Clearing first makes a reload replace the list rather than append to it, so
			// positions in levels stay aligned with environment.index.song.
			this.levels.Clear ();
			foreach (SongInfo item in songconfig.data) {
				SongData song = new SongData ();
				song.id 	   	= item.ID;
				song.title	   		= item.Name;
				// url joins the song address prefix with Path, while filename keeps the bare Path
				// for songs packaged inside the application.
				song.url		   	= Settings.GetSongAddress() + item.Path;
				song.duration  		= item.Duration;
				song.bpm 	   	= item.BMP;
				song.filename  	= item.Path;
				song.start     	= item.Starttime;
				song.unlockType = item.UnlockType;
				this.levels.Add (song);
			}
			
        }

        protected override void OnStart() { }

        public SongData GetCurrentLevel() {
            // There is no bounds check, so a song index outside levels throws.
            return levels[controller.environment.index.song];
        }

		
        public virtual void OnStore() {
            Pause();
        }
		
        System.Collections.IEnumerator LoadEditorMode(string path) {
            // Waits 0.1 seconds, then finishes the load through OnLoadSongFinish.
            yield return new WaitForSeconds(0.1f);
            OnLoadSongFinish();
        }

        void OnLoadSongFinish() {
            // While the process popup exists, the callback is deferred until Hide completes, so it
            // runs only after the popup closes.
            if (controller.popups.process.states.create) {
                controller.popups.process.Hide(1, () => {
                    if (action != null)
                        action();

                });
                return;
            }
			
            if (action != null)
                action();
        }

        void LoadSong() {
            controller.environment.UpdateIndexes();
            // Songs with id 2 or lower are read from inside the application package through a
            // jar:file path; all others are downloaded from their url.
            if (GetCurrentLevel().id <= 2) {				
                string path = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/" + GetCurrentLevel().filename;
                controller.popups.process.Show(Popups.Process.Type.LOADING, delegate (bool a, string b) {
                    StartCoroutine(LoadEditorMode(path));
                }, GetCurrentLevel().id, path);
			} else {
				string url = GetCurrentLevel ().url;
				controller.popups.process.Show (Popups.Process.Type.DOWNLOAD, delegate (bool state, string path) {
					// A null path from the download popup skips the finish step, so the stored
					// callback is not run.
					if (path != null) {
                        Debug.Log ("url + path"+path);
						StartCoroutine (LoadEditorMode ("file:///" + path));
					}
				}, GetCurrentLevel ().id, url);
			}
        }

		void loaded(int musicId){
			OnLoadSongFinish ();
		}

        Action action;
        public void DownloadSong(Action action = null) {
            // Only one pending callback is kept; calling again before loading ends replaces it.
            this.action = action;
            LoadSong();
        }

        public virtual void Play() {
            try {
                audioSource.loop = true;
                Audio.Music.Fade(audioSource, 2f, audioSource.volume, 0.7f, delegate (AudioSource a) {
                });
            } catch (System.Exception e) {
                Debug.LogException(e, this);
            }
        }

        void Release() {
        }

        public virtual void OnFinish() {
            Pause();
        }

        public virtual void OnGame() {
            Resume();
        }

        public virtual void Pause() {
            try {
                Audio.Music.Fade(audioSource, 2f, audioSource.volume, 0.25f, delegate (AudioSource a) {
                });
            } catch (System.Exception e) {
                Debug.LogException(e, this);
            }
        }

        public virtual void Resume() {
            try {
                Audio.Music.Fade(audioSource, 2f, audioSource.volume, 0.7, delegate (AudioSource a) {
                });
            } catch (System.Exception e) {
                Debug.LogException(e, this);
            }
        }

        public virtual void OnRevive() {
            Pause();
        }

        public virtual void OnLose() {
            Pause();
        }

        public float GetAudioTime() {
            // Subtracting the song's start offset gives time relative to that start; for example,
            // a clip time of 12.5 with start 2.5 returns 10.
            return audioSource.time - (GetCurrentLevel().start);
        }
    }
}
