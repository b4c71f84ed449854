/*
 * Plays each player job end to end: a Play seeds a fresh data folder with saved integer values,
 * launches a Session on it, and is driven with Wait, Click, Steer, Pass and Lose. Each test then
 * checks the controller's state, the texts and objects on screen through Text and Shown, and the
 * saved values through Stored. Every Play is disposed by `using`, which resets the process-wide
 * engine and statics, so each test starts from its own launch. Within a test the order matters:
 * clicks and waits advance frames, and popups and animations need those frames before the next
 * assertion holds.
 */
using System.IO;
using System.Linq;
using QuaroRio.Application;
using QuaroRio.Application.Misc;
using UnityEngine;
using Xunit;
using State = QuaroRio.Application.Controller.State;

namespace QuaroRio.Tests
{
    /// <summary>
    /// The player's jobs, one test each, played through the scene as the Player builds it.
    /// </summary>
    public class Jobs
    {
        [Fact]
        public void Start_ShowsTheGameScreenWithMainMenuScoreLevelAndProgress()
        {
            // The saved level is zero-based: level 2 shows as current "3" with next "4", as the
            // HUD assertion below checks.
            using var p = new Play(("values.level", 2), ("values.score.best", 7), ("values.currency", 40));

            // A launch lands straight in GAME with the game screen created; the main menu is shown
            // over the waiting run.
            Assert.Equal(State.GAME, p.C.state);
            Assert.True(p.C.screens.game.states.create);
            Assert.Equal("DRAG TO TURN THE TOWER", p.Text("menu.title"));
            // The label is built from the saved best of 7.
            Assert.Equal("BEST 7", p.Text("menu.best.text"));
            Assert.True(p.Shown("menu.store") && p.Shown("menu.more") && p.Shown("menu.wheel"));
            Assert.Equal("0", p.Text("game.score"));
            // The coin label shows the saved currency of 40 as it stands.
            Assert.Equal("40", p.Text("hud.coins.text"));
            Assert.Equal(("3", "4"), (p.Text("hud.level.current"), p.Text("hud.level.next")));
            // Level 3 of the built-in map: 5 begin, 3 easy and 2 mid plates.
            Assert.Equal((0, 10), (p.C.counter.values.levelProgress.progress, p.C.counter.values.levelProgress.max));
            // With no turn, the part beneath the ball is 'N', a plain part, so the first drop
            // lands instead of falling through.
            Assert.Equal('N', p.Under());
        }

        [Fact]
        public void Run_DragTurnsBounceFallScoreAndBoostBreaksThePlate()
        {
            // Level 3 has ten plates: the streak and the plate it breaks come before the finish.
            using var p = new Play(("values.level", 2));
            // After the drag of 60, the tower's local y angle reads 300, which is -60 wrapped into
            // the 0..360 range that Euler angles use; the last argument compares to one decimal
            // place.
            p.Session.Execute("drag 60");
            Assert.Equal(300, p.C.environment.parent.transform.localEulerAngles.y, 1);

            // On the first plate the ball bounces and stays above it.
            var lowest = float.MaxValue;
            var rose = false;
            for (var i = 0; i < 90; i++)
            {
                // One step of the session's frame length, so 90 steps are 90 frames of physics.
                p.Wait(Player.Session.Frame);
                lowest = System.Math.Min(lowest, p.C.character.transform.position.y);
                rose |= p.C.character.GetComponent<Rigidbody>().velocity.y > 0;
            }
            // An upward velocity shows a bounce, and a lowest height above -2 shows the ball never
            // dropped far past its first plate.
            Assert.True(rose && lowest > -2, "bounces on the first plate");
            // Bouncing on a plate must not count as passing it.
            Assert.Equal(0, p.C.counter.values.levelProgress.progress);

            // Pass(1) steers toward gaps until progress rises by one.
            Assert.True(p.Pass(1));
            // Passing the first plate takes the menu title off the screen.
            Assert.False(p.Shown("menu.title"));
            Assert.True(p.C.counter.values.score.current > 0);
            // The score label mirrors the counter's current score.
            Assert.Equal(p.C.counter.values.score.current.ToString(), p.Text("game.score"));

            // Falling through plates in a row makes a streak; its next bounce breaks that plate.
            Assert.True(p.Steer(() => '.', () => p.C.character.IsBoost()));
            // Progress is taken before the landing, so the increase after the break can be
            // measured.
            var progress = p.C.counter.values.levelProgress.progress;
            // Steering onto a plain part ends the streak on the plate it lands on.
            Assert.True(p.Steer(() => 'N', () => !p.C.character.IsBoost()));
            // A short wait gives the break time to show on the plate.
            p.Wait(0.1f);
            // GetPlate gives the plate the ball is on, which is the one the streak hit.
            var plate = p.C.character.GetPlate();
            Assert.True(plate.isBreakOut);
            // A broken plate keeps no arch active.
            Assert.DoesNotContain(plate.archList, a => a.gameObject.activeSelf);
            // The broken plate counts toward the level's progress.
            Assert.True(p.C.counter.values.levelProgress.progress > progress);
        }

        [Fact]
        public void FailArch_RevivesWithScoreThenCountdownOrVideoLeadOn()
        {
            // A promotion time of now sets the daily promotion's clock to the present, unlike the
            // 30-hours-ago setups below where the promotion screen follows a lost run.
            using var p = new Play(("promotion.time", Times.Now()));
            // No remote countdown length: the default still gives the player time.
            Platform.Firebase.Parameters.Default();
            foreach (var value in QuaroRio.Settings.GetFirebaseSettings().defaultValues.Where(v => v.key != "revive_progress"))
                Platform.Firebase.Parameters.Default(value.key, value.value);
            // Lose drops through the gaps, then aims at a fail part until the state leaves GAME.
            Assert.True(p.Lose());
            p.Wait(1);
            // One second after the loss the revive screen is up.
            Assert.Equal(State.REVIVE, p.C.state);
            var score = p.C.counter.values.score.current;
            var counter = p.C.counter.values.levelProgress;
            Assert.Equal("SCORE " + score, p.Text("revive.score"));
            // The percentage uses integer division: 3 of 10 plates gives 100 * 3 / 10 = 30, "30%
            // COMPLETED", and 1 of 8 gives 12, truncated.
            Assert.Equal(100 * counter.progress / counter.max + "% COMPLETED", p.Text("revive.complete"));
            // The close button stays disabled at first, so the player cannot dismiss the offer
            // straight away.
            Assert.False(p.C.screens.revive.buttons.close.IsInteractable());

            // Doing nothing: the countdown ends the run and a new one starts.
            p.Wait(7);
            Assert.Equal(State.GAME, p.C.state);
            // A new run starts with its score back at 0.
            Assert.Equal("0", p.Text("game.score"));
            Assert.True(p.Shown("menu.title"));
            // With no best saved before, the lost run's score becomes the stored best.
            Assert.Equal(score, p.Stored("values.score.best"));

            // The video continues the same run: the ball goes on falling through the tower.
            Assert.True(p.Lose());
            p.Wait(1);
            // The score is taken after the second loss, so the video's continue can be compared
            // with it.
            score = p.C.counter.values.score.current;
            p.Click("revive.video");
            p.Wait(1);
            Assert.Equal(State.GAME, p.C.state);
            // The video button is gone once the revive is granted.
            Assert.False(p.Shown("revive.video"));
            // The score carries over instead of resetting as it did after the countdown.
            Assert.Equal(score.ToString(), p.Text("game.score"));
            // One more plate within five seconds shows that play really goes on.
            Assert.True(p.Pass(1, 5), "the run goes on after the video");
        }

        [Fact]
        public void FinishPlate_NextLevelStageCounterPlateUnlockAndBestNotice()
        {
            // A player with a best of 1, two stages past the last plate unlock.
            using var p = new Play(("values.score.best", 1), ("values.stage.counter", 2));
            // One second lets the run and its stage label come up.
            p.Wait(1);
            // Two stages are counted and the third unlocks a plate (see below), so the label reads
            // 3 - 2 = 1.
            Assert.Equal("NEW PLATE IN 1", p.Text("game.skin.stage.text"));
            // The notice shows only for a while, so every frame's text is checked and any hit is
            // kept.
            var notice = false;
            Assert.True(p.Steer(() => '.', () =>
            {
                notice |= p.Text("hud.notice") == "NEW BEST!";
                // The saved level was 0, so reaching 1 means the finish plate was passed.
                return p.C.counter.values.level == 1;
            }));
            Assert.True(notice, "a new best is announced");
            // Level index 1 shows as "2" with "3" next.
            Assert.Equal(("2", "3"), (p.Text("hud.level.current"), p.Text("hud.level.next")));
            // The next level starts at 0 of its 8 plates.
            Assert.Equal((0, 8), (p.C.counter.values.levelProgress.progress, p.C.counter.values.levelProgress.max));
            // The new level is saved at once, not only at the end of the session.
            Assert.Equal(1, p.Stored("values.level"));

            // The third stage unlocks the next plate of the skin and shows it.
            p.Wait(2);
            Assert.True(p.C.popups.unlock.skin.states.create);
            // The unlock popup pauses the game while it is open.
            Assert.True(p.C.IsPause());
            // The popup's texts are compared as the build writes them.
            Assert.Equal("太棒了", p.Text("unlock.skin.title"));
            Assert.Equal("1/4 水果 皮肤解锁", p.Text("unlock.skin.text"));
            // The stage counter goes back to 0 after the unlock, and the plate index moves to 1.
            Assert.Equal(0, p.Stored("values.stage.counter"));
            Assert.Equal(1, p.Stored("values.plateIndex"));
            // The unlocked plate is recorded under its own storage key.
            Assert.True(Storage.HasKey("skin0.plate.1"));
            p.Click("unlock.skin.close");
            p.Wait(1);
            Assert.False(p.C.popups.unlock.skin.states.create);
            // Closing the popup ends the pause.
            Assert.False(p.C.IsPause());
            // Play continues on the new level.
            Assert.True(p.Pass(1, 5), "the next level is played");
        }

        [Fact]
        public void Pause_ResumeAndRestart()
        {
            using var p = new Play();
            // Passing a plate puts the run under way before the pause.
            Assert.True(p.Pass(1));
            p.Click("game.pause");
            p.Wait(0.5f);
            Assert.Equal("PAUSED", p.Text("pause.title"));
            // While paused, the ball's height must not change at all over one second, so an exact
            // comparison is used.
            var y = p.C.character.transform.position.y;
            p.Wait(1);
            Assert.Equal(y, p.C.character.transform.position.y);

            p.Click("pause.resume");
            p.Wait(1);
            Assert.False(p.Shown("pause.title"));
            Assert.False(p.C.IsPause());
            // After resuming, a plate is passed again within five seconds.
            Assert.True(p.Pass(1, 5));

            p.Click("game.pause");
            p.Wait(1);
            p.Click("pause.restart");
            p.Wait(1);
            // Restart closes the pause popup as well as starting a new run.
            Assert.False(p.C.popups.pause.states.create);
            Assert.Equal((State.GAME, "0"), (p.C.state, p.Text("game.score")));
            Assert.True(p.Shown("menu.title"));
            // The pause button must be interactable again in the new run.
            Assert.True(p.C.screens.game.buttons.pause.IsInteractable(), "the pause button works in the new run");
        }

        [Fact]
        public void Store_BuyVideoUnlockSelectFreeCoinsDownloadAndTabs()
        {
            // Saved level 1 and 40 coins.
            using var p = new Play(("values.level", 1), ("values.currency", 40));
            // The catalogue has no song priced in coins: one is put on sale for this test.
            var sale = p.C.controllers.store.GetItemByIndex(Item.Type.SONG, 1);
            (sale.category, sale.price, sale.stage) = (Item.Category.CURRENCY, 60, 0);
            // Index 1 matches the item put on sale, so title names that song's store row, as the
            // price check below confirms.
            var title = p.C.controllers.songs.levels[1].title;

            // OpenStore also closes the unlock popups of songs that have become free by now.
            p.OpenStore();
            Assert.Equal(State.STORE, p.C.state);
            // The open tab's button is disabled; the skins and balls checks below show the same
            // for tabs 1 and 0.
            Assert.False(p.C.screens.store.tabs[2].button.IsInteractable());
            // Morning Tower is the song selected at the start.
            Assert.True(p.Shown(p.Song("Morning Tower") + "/tile1.select"));
            Assert.Equal("PRICE 60", p.Text(p.Song(title) + "/tile1.currency.text"));

            // Too poor: the tile shakes and nothing is bought.
            p.Click(p.Song(title) + "/tile1");
            // 40 coins is less than the price of 60, so the tile only shakes within 0.3 seconds.
            Assert.True(p.Moves(p.Song(title) + "/tile1", 0.3f));
            Assert.Equal("40", p.Text("hud.coins.text"));

            // The store's video grants 50 coins: 40 + 50 = 90.
            p.Click("store.video");
            p.Wait(0.5f);
            Assert.Equal(("+50 COINS", "90"), (p.Text("coins.value"), p.Text("hud.coins.text")));
            p.Click("coins.close");

            // With 90 coins the purchase goes through: 90 - 60 = 30 remain.
            p.Click(p.Song(title) + "/tile1");
            p.Wait(0.5f);
            Assert.Equal(("30", "NEW SONG!", title), (p.Text("hud.coins.text"), p.Text("unlock.item.title.song"), p.Text("unlock.item.song.title")));
            // The popup needs this time before its close button responds.
            p.Wait(1.5f);
            p.Click("unlock.item.close");
            p.Wait(1);
            // The bought song becomes the selected one and Morning Tower loses its mark.
            Assert.True(p.Shown(p.Song(title) + "/tile1.select"));
            Assert.False(p.Shown(p.Song("Morning Tower") + "/tile1.select"));
            // The selection is also saved under this store key.
            Assert.Equal((int)Item.State.SELECTED, p.Stored("store.element.3.1.state"));

            // Two videos unlock "Red Bounce".
            Assert.Equal("WATCH 2 VIDEOS", p.Text(p.Song("Red Bounce") + "/tile1.video.text"));
            // Each tap on a video-priced tile plays one video; the count drops from 2 to 1, and
            // the second tap unlocks the song.
            p.Click(p.Song("Red Bounce") + "/tile1");
            p.Wait(0.5f);
            Assert.Equal("WATCH 1 VIDEOS", p.Text(p.Song("Red Bounce") + "/tile1.video.text"));
            p.Click(p.Song("Red Bounce") + "/tile1");
            p.Wait(2);
            Assert.Equal("Red Bounce", p.Text("unlock.item.song.title"));
            p.Click("unlock.item.close");
            p.Wait(1);
            Assert.True(p.Shown(p.Song("Red Bounce") + "/tile1.select"));

            // Owned songs are selected by a tap.
            p.Click(p.Song("Morning Tower") + "/tile1");
            p.Wait(0.5f);
            Assert.True(p.Shown(p.Song("Morning Tower") + "/tile1.select"));
            // Red Bounce is selected last, so leaving the store changes the song and starts a
            // download.
            p.Click(p.Song("Red Bounce") + "/tile1");
            p.Wait(0.5f);

            // Leaving with another song: it is downloaded with the progress popup, then a run starts.
            p.Click("store.close");
            // The progress popup is brief, so the texts are gathered every frame; Text gives null
            // off screen, which adds nothing to the string.
            var shown = "";
            // WaitFor also sleeps each frame, so the background download gets real time.
            p.WaitFor(() =>
            {
                shown += p.Text("process.progress") + p.Text("process.song.title");
                return p.C.state == State.GAME;
            });
            Assert.Contains("Done!", shown);
            Assert.Contains("Red Bounce", shown);
            Assert.Equal(State.GAME, p.C.state);
            // The new run plays the song at environment index 4.
            Assert.Equal(4, p.C.environment.index.song);
            // The downloaded song is kept in the cache folder under this play's data folder.
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(p.Data, "cache")));

            // The other tabs.
            p.Wait(1);
            p.Click("menu.store");
            p.Wait(1);
            p.Click("store.tab.skins");
            p.Wait(1);
            // On the skins tab, the first row's tile is the selected one.
            Assert.True(p.Shown("reference.store.row#1/tile1.select"));
            Assert.False(p.C.screens.store.tabs[1].button.IsInteractable());
            p.Click("store.tab.balls");
            p.Wait(1);
            Assert.False(p.C.screens.store.tabs[0].button.IsInteractable());
            // The balls tab's first separator texts are compared as the build writes them.
            Assert.Equal(("通用球", "0/0"), (p.Text("reference.store.separator#1/separator.name"), p.Text("reference.store.separator#1/separator.count")));
        }

        [Fact]
        public void More_SwitchesStoredLeaderboardUnpaidPurchasesRateSocialClose()
        {
            using var p = new Play(("values.games", 5));
            p.Click("menu.more");
            p.Wait(1);
            Assert.Equal(State.MORE, p.C.state);
            p.Click("more.sound");
            p.Click("more.music");
            p.Wait(0.5f);
            // Both switches turned off show "OFF" labels.
            Assert.Equal(("OFF", "OFF"), (p.Text("more.sound.off"), p.Text("more.music.off")));
            Assert.False(p.Shown("more.vibration"));

            // No payment can be made here: the purchases answer unpaid after the wait and shake.
            p.Click("more.restore");
            // The 15.2 second waits let the unpaid answer arrive before the shake is checked.
            p.Wait(15.2f);
            Assert.True(p.Moves("more.restore", 1));
            p.Click("more.noads");
            p.Wait(15.2f);
            Assert.True(p.Moves("more.noads", 1));
            // No-ads was not bought, so ads stay enabled.
            Assert.Equal(Platform.Ad.State.ENABLE, Platform.Ad.state);

            // Only the calls made after this count are searched, so calls from earlier tests
            // cannot match.
            var social = UnityEngine.Social.Calls.Count;
            p.Click("more.leaderboard");
            p.Wait(1);
            Assert.Contains("ShowLeaderboardUI()", UnityEngine.Social.Calls.Skip(social));
            // Signed in there, a new best is reported too.
            Platform.Services.UpdateLeaderboard(0, 9);
            // The new best of 9 is reported to the leaderboard as well.
            Assert.Contains("ReportScore(9, quarorio.leaderboard.score)", UnityEngine.Social.Calls.Skip(social));

            // The Android calls are counted the same way, so only the rate click's calls are
            // searched.
            var calls = AndroidJavaObject.Calls.Count;
            p.Click("more.rate");
            // Rating goes through the Android plugin with the game's store identifiers.
            Assert.Contains("com.quarorio.media.Media.OpenStore(1000000001, com.quarorio.game)", AndroidJavaObject.Calls.Skip(calls));
            // The social links are only checked to raise no exception, which Click already
            // asserts.
            p.Click("more.facebook");
            p.Click("more.twitter");
            p.Click("more.instagram");

            p.Click("more.close");
            p.Wait(1);
            Assert.Equal(State.GAME, p.C.state);
            Assert.True(p.Shown("menu.title"));
            // A new launch on the same data folder, so the switches must come from storage.
            p.Restart();
            // Both switches turned off are stored as 1 each and survive the relaunch.
            Assert.Equal((1, 1), (p.Stored("states.sound"), p.Stored("states.music")));
        }

        [Fact]
        public void MainMenu_PresentWheelSocialAndFinishScreenMissionsSkip()
        {
            using var p = new Play(("present.time.current", 1), ("present.time.elapsed", 300), ("present.index", 1),
                ("promotion.time", Times.Now() - Times.Hours(30)), ("promotion.index", 7),
                ("missions.index", 1), ("missions.1", 1), ("missions.1.state", 1), ("missions.1.type", 1), ("missions.1.behaviour", 2),
                ("missions.1.values.complete", 9), ("missions.1.values.attempts", 4), ("missions.1.values.currency", 30));
            // The saved present state makes the gift ready to open at launch.
            Assert.Equal("OPEN GIFT!", p.Text("menu.present.open"));
            Assert.Equal("SPIN!", p.Text("menu.wheel.ready.label"));
            // The run started counts for the games mission.
            p.Wait(2);
            // Mission type 1 with a target of 9 reads "PLAY 9 GAMES".
            Assert.Equal(("MISSION 1 OF 100", "PLAY 9 GAMES"), (p.Text("menu.missions.title"), p.Text("menu.missions.text")));
            // The run started at launch counts as the first of the 9 games.
            Assert.Equal("1/9", p.Text("menu.missions.progress.text"));
            p.Click("menu.present");
            p.Wait(0.5f);
            // The gift pays 100 coins, starting from 0.
            Assert.Equal(("+100 COINS", "100"), (p.Text("present.value"), p.Text("hud.coins.text")));
            // The present index moves on from 1 to 2.
            Assert.Equal(2, p.Stored("present.index"));
            // The next gift is 14 or 15 minutes away; both are allowed, since a second may tick by
            // before the check.
            Assert.Matches("GIFT IN 1[45]:[0-9][0-9]", p.Text("menu.present.time"));
            p.Click("present.close");
            p.Click("menu.social");
            p.Click("menu.social");
            p.Wait(1);
            // The two social taps together add 50: 100 becomes 150.
            Assert.Equal("150", p.Text("hud.coins.text"));

            // The run ends without a revive while the daily promotion is due, then the finish screen.
            // The day after day 7 is day 1 again, and the next visit goes on from it.
            Assert.True(p.Lose());
            // Eight seconds let the revive countdown run out.
            p.Wait(8);
            Assert.Equal(State.PROMOTION, p.C.state);
            // The saved index of 7 already reads 1 before anything is claimed.
            Assert.Equal(1, p.Stored("promotion.index"));
            p.Click("promotion.day1");
            // The wait lets the coin popup finish before it is closed.
            p.Wait(4.5f);
            p.Click("coins.close");
            p.Click("promotion.close");
            p.Wait(2);
            // After the promotion closes, the finish screen follows.
            Assert.Equal(State.FINISH, p.C.state);
            Assert.Equal("SCORE " + p.C.counter.values.score.current, p.Text("finish.score"));
            Assert.Equal("MISSION 1 OF 100", p.Text("missions.title"));
            Assert.Equal("PLAY 9 GAMES", p.Text("missions.text"));
            // The progress text shows only after a short wait.
            p.Wait(2);
            Assert.Equal("1/9", p.Text("missions.progress.text"));
            p.Click("missions.skip");
            p.Wait(3);
            Assert.Equal("MISSION 2 OF 100", p.Text("missions.title"));
            // Skipping moves to mission 2 and saves that index.
            Assert.Equal(2, p.Stored("missions.index"));
            p.Click("finish.restart");
            p.Wait(1);
            Assert.Equal(State.GAME, p.C.state);
        }

        [Fact]
        public void Wheel_SpinPaysCoinsThenCountsDown()
        {
            using var p = new Play();
            p.Click("menu.wheel");
            p.Wait(1);
            Assert.Equal(State.WHEEL, p.C.state);
            p.Click("wheel.spin");
            // The next spin is saved 6 hours (21600 s) after the click; the lower bound of 21595
            // leaves 5 seconds for the time between the click and this check.
            Assert.InRange(p.Stored("wheel.time") - Times.Now(), 6 * 3600 - 5, 6 * 3600);
            // Once spun, the spin label is off the screen.
            Assert.Null(p.Text("wheel.spin.label"));
            // The countdown reads 05 or 06 hours, depending on whether a second has passed.
            Assert.Matches("NEXT SPIN IN 0[56]:[0-5][0-9]:[0-5][0-9]", p.Text("wheel.countdown.text"));
            // Six seconds let the wheel stop and pay.
            p.Wait(6);
            // The eight payouts match the eight slots 0..7 that the wheel draws from; the currency
            // starts at 0, so it equals the payout.
            int[] slots = { 50, 100, 25, 150, 250, 200, 75, 300 };
            Assert.Contains(p.C.counter.values.currency, slots);
            // The payout is saved at once.
            Assert.Equal(p.C.counter.values.currency, p.Stored("values.currency"));
            p.Click("wheel.close");
            p.Wait(1);
            Assert.Equal(State.GAME, p.C.state);
            // Back on the main menu, the wheel button shows that it is waiting.
            Assert.Equal("WHEEL LATER", p.Text("menu.wheel.wait.label"));
        }

        [Fact]
        public void DailyPromotion_DayHighlightedCoinsCountdownClose()
        {
            // Day 2 was claimed 30 hours ago: day 3 is due.
            using var p = new Play(("promotion.index", 2), ("promotion.time", Times.Now() - 30 * 3600));
            Assert.True(p.Lose());
            // Eight seconds let the revive countdown run out before the promotion screen.
            p.Wait(8);
            Assert.Equal(State.PROMOTION, p.C.state);
            Assert.Equal("DAY 3: TAP TO CLAIM", p.Text("promotion.day3.claim"));
            // The claimed day 2 has no claim label, only its done mark.
            Assert.Null(p.Text("promotion.day2.claim"));
            Assert.True(p.Shown("promotion.day2.done"));
            Assert.Equal("DAY 4: 500 COINS", p.Text("promotion.day4.reward"));
            // The countdown reads 23 or 24 hours.
            Assert.Matches("NEXT REWARD IN 2[34]:[0-5][0-9]:[0-5][0-9]", p.Text("promotion.countdown.text"));
            p.Click("promotion.day3");
            p.Wait(0.5f);
            // Day 3 pays 250 coins, starting from 0.
            Assert.Equal(("+250 COINS", "250"), (p.Text("coins.value"), p.Text("hud.coins.text")));
            // The claimed day is saved as the new index.
            Assert.Equal(3, p.Stored("promotion.index"));
            p.Click("coins.close");
            p.Wait(4);
            p.Click("promotion.close");
            p.Wait(2);
            Assert.Equal(State.FINISH, p.C.state);
            // The reward is saved as the currency.
            Assert.Equal(250, p.Stored("values.currency"));
        }

        [Fact]
        public void Share_CapturesScoreSavesPictureAndSharesIt()
        {
            using var p = new Play(("values.score.best", 7));
            p.Click("menu.share");
            p.Wait(1);
            Assert.Equal(State.CAPTURE, p.C.state);
            // The share card shows the saved best.
            Assert.Equal("MY BEST: 7", p.Text("capture.card.best"));
            var calls = AndroidJavaObject.Calls.Count;
            p.Click("capture.share");
            var picture = Path.Combine(p.Data, "share.picture.png");
            // The picture is written into this play's data folder and is not empty.
            Assert.True(new FileInfo(picture).Length > 0);
            // The share call passes that picture's path and the share text to the Android plugin.
            Assert.Contains("com.quarorio.share.Share.Picture(" + picture + ", Can you beat my best score in QuaroRio?)", AndroidJavaObject.Calls.Skip(calls));
            p.Click("capture.close");
            p.Wait(1);
            Assert.Equal(State.GAME, p.C.state);
        }

        [Fact]
        public void Missions_ProgressFromRunsCompletePaysAndNotifies()
        {
            // A score mission: 12 points for 30 coins; best 40 and level 2 from earlier runs.
            using var p = new Play(("values.score.best", 40), ("values.level", 1), ("promotion.time", Times.Now()),
                ("missions.index", 1), ("missions.1", 1), ("missions.1.state", 1), ("missions.1.type", 3), ("missions.1.behaviour", 2),
                ("missions.1.values.complete", 12), ("missions.1.values.currency", 30));
            // The notice is brief, so it is caught on any frame while steering.
            var notice = false;
            Assert.True(p.Steer(() => '.', () =>
            {
                notice |= p.Text("hud.notice") == "MISSION COMPLETE!";
                // Steering stops on the first frame the mission reads COMPLETE.
                return p.C.controllers.mission.GetCurrentMission().state == Mission.State.COMPLETE;
            }));
            p.Wait(0.1f);
            // The notice may come a frame after the state change, so it is checked once more after
            // a short wait.
            Assert.True(notice || p.Text("hud.notice") == "MISSION COMPLETE!");
            Assert.Equal((int)Mission.State.COMPLETE, p.Stored("missions.1.state"));
            // Completing a mission pays nothing at once.
            Assert.Equal(0, p.C.counter.values.currency);

            // Paid when the next run starts, here on the next launch.
            p.Restart();
            // A relaunch starts a run, and that pays the mission's 30 coins.
            Assert.Equal("30", p.Text("hud.coins.text"));
            // The best and level saved before are unchanged; only the currency changed.
            Assert.Equal((30, 40, 1), (p.Stored("values.currency"), p.Stored("values.score.best"), p.Stored("values.level")));
            // After paying, the next mission becomes current.
            Assert.Equal(2, p.C.controllers.mission.GetCurrentMissionIndex());
        }
    }
}
