using System;
using System.Collections.Generic;
using System.IO;
using QuaroRio.Application.Popups;
using UnityEngine;
using Xunit;

namespace QuaroRio.Tests
{
    /// <summary>ResouceDownloadWithCache: download into the cache, cache hits, failures.</summary>
    public class DownloadTests
    {
        /// <summary>
        /// The answer is kept in a nullable tuple so WaitFor can tell no answer yet from an answer
        /// whose WWW is null; progress starts at -1, so a run that never reports progress does not
        /// pass as 1.
        /// </summary>
        private static (WWW www, string path, float progress) Load(Play p, string url, int version)
        {
            (WWW, string)? answer = null;
            var progress = -1f;
            p.C.StartCoroutine(ResouceDownloadWithCache.instance.CoroutineLoadFromCacheOrDownload(url, version, CachingType.SPECIFIC, f => progress = f, (w, path) => answer = (w, path)));
            // A false from WaitFor means the callback never came, which fails the test here.
            Assert.True(p.WaitFor(() => answer != null));
            return (answer.Value.Item1, answer.Value.Item2, progress);
        }

        internal static string File(Play p, string name, byte[] bytes)
        {
            var path = Path.Combine(p.Data, name);
            System.IO.File.WriteAllBytes(path, bytes);
            return new Uri(path).AbsoluteUri;
        }

        [Fact]
        public void Download_IsCachedThenServedFromTheCacheForTheSameVersion()
        {
            using var p = new Play();
            var url = File(p, "song.mp3", new byte[] { 1, 2, 3 });
            // The first load of version 3 returns a WWW, reaches progress 1 and copies the bytes
            // to a file under the data folder's cache.
            var first = Load(p, url, 3);
            Assert.NotNull(first.www);
            Assert.Equal(1, first.progress);
            Assert.StartsWith(Path.Combine(p.Data, "cache"), first.path);
            Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(first.path));

            // Deleting the source file shows that the second load of the same URL and version
            // comes from the cache: no WWW, the same path, progress 1.
            System.IO.File.Delete(new Uri(url).LocalPath);
            var second = Load(p, url, 3);
            Assert.Null(second.www);
            Assert.Equal((first.path, 1f), (second.path, second.progress));
        }

        [Fact]
        public void Download_FailureAnswersAnEmptyPathAndCachesNothing()
        {
            using var p = new Play();
            // A URL to a file that does not exist is answered with no WWW and an empty path, and
            // nothing is written to the cache folder.
            var answer = Load(p, new Uri(Path.Combine(p.Data, "missing.mp3")).AbsoluteUri, 3);
            Assert.Equal((null, string.Empty), (answer.www, answer.path));
            Assert.Empty(Directory.GetFiles(Path.Combine(p.Data, "cache")));
        }
    }

    /// <summary>Process: what each kind of request answers, and when.</summary>
    public class ProcessTests
    {
        [Fact]
        public void Download_AnswersThePathAndShowsDone()
        {
            using var p = new Play();
            var answers = new List<(bool, string)>();
            // DOWNLOAD with version 7 answers true with a path that exists, and the progress text
            // ends on Done!.
            p.C.popups.process.Show(Process.Type.DOWNLOAD, (ok, path) => answers.Add((ok, path)), 7, DownloadTests.File(p, "a.mp3", new byte[] { 1 }));
            Assert.True(p.WaitFor(() => answers.Count == 1));
            Assert.True(answers[0].Item1 && System.IO.File.Exists(answers[0].Item2));
            Assert.Equal("Done!", p.Text("process.progress"));
        }

        [Fact]
        public void Loading_AnswersTheLinkAfterAQuarterSecond()
        {
            using var p = new Play();
            var answers = new List<(bool, string)>();
            // LOADING answers nothing at 0.1 seconds; by 0.4 it answers true with the link
            // unchanged.
            p.C.popups.process.Show(Process.Type.LOADING, (ok, path) => answers.Add((ok, path)), 1, "jar:song1.mp3");
            p.Wait(0.1f);
            Assert.Empty(answers);
            p.Wait(0.3f);
            Assert.Equal(new[] { (true, "jar:song1.mp3") }, answers);
        }

        [Fact]
        public void Purchase_IsAnsweredUnpaidAfterFifteenSeconds()
        {
            using var p = new Play();
            var answers = new List<bool>();
            // PURCHASE of "0" stays open with no answer for 14 seconds; by 15.5 it has answered
            // false and the popup is no longer created.
            p.C.popups.process.Show(Process.Type.PURCHASE, answers.Add, "0");
            p.Wait(14);
            Assert.Empty(answers);
            Assert.True(p.C.popups.process.states.create);
            p.Wait(1.5f);
            Assert.Equal(new[] { false }, answers);
            Assert.False(p.C.popups.process.states.create);
        }

        [Fact]
        public void Promotion_YesWhileAdsAreOnNoWhenOff()
        {
            using var p = new Play();
            var answers = new List<bool>();
            // Both answers arrive with no wait: true while ads are on, false once Ad.state is
            // DISABLE.
            p.C.popups.process.Show(Process.Type.PROMOTION, answers.Add);
            Platform.Ad.state = Platform.Ad.State.DISABLE;
            p.C.popups.process.Show(Process.Type.PROMOTION, answers.Add);
            Assert.Equal(new[] { true, false }, answers);
        }

        [Fact]
        public void Services_ShowsTheLeaderboardAfterSignInAndAnswersYes()
        {
            using var p = new Play();
            // Calls is static and shared by every test, so only the calls made after this count
            // are searched.
            var calls = Social.Calls.Count;
            var answers = new List<bool>();
            p.C.popups.process.Show(Process.Type.SERVICES, answers.Add);
            // Within 6 seconds the user is signed in (the stub's Authenticate always succeeds),
            // ShowLeaderboardUI has been called, the answer is true and the popup has closed.
            p.Wait(6);
            Assert.Contains("ShowLeaderboardUI()", Social.Calls.GetRange(calls, Social.Calls.Count - calls));
            Assert.True(Platform.Services.State());
            Assert.Equal(new[] { true }, answers);
            Assert.False(p.C.popups.process.states.create);
        }
    }
}
