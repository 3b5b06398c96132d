/*
 * Plays the first level of a played profile and checks its objects: touch puts the character on an
 * object, where prints positions, and show lists the visible parts. Most tests go through Play,
 * which also presses StartButton. Tests that read the start panel, or save across sessions, call
 * Host.InFirstLevel themselves. Runs on the same data path share what a quit saved.
 */
using Xunit;

namespace Tests
{
    public class LevelObjectTests
    {
        /// <summary>Runs the commands in the first level, once it is playing.</summary>
        static string Play(params string[] commands)
        {
            // EnterFirstLevel ends at the start screen, and StartButton with a 2 s wait begins
            // play.
            return Host.InFirstLevel(Host.Played(), System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(new[] { "click StartButton", "wait 2" }, commands)));
        }

        /// <summary>The x of each position that `where NAME` printed.</summary>
        static float[] XPositions(string output, string name)
        {
            // Matches "NAME at x, " with the name escaped, since names such as Character(Clone)
            // hold regex characters; the x may be negative.
            var positions = System.Text.RegularExpressions.Regex.Matches(output, System.Text.RegularExpressions.Regex.Escape(name) + " at (-?[0-9.]+), ");
            // Parsed with the invariant culture, which matches the decimal point in the output.
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(positions, m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void ALumIsCountedOnceAndGivesExperience()
        {
            // A collected lum is out of play: each touch reaches the next of the level's two lums,
            // which win the level's lum trophy.
            var output = Play("touch Character(Clone) Lum(Clone)", "wait 0.2", "show", "touch Character(Clone) Lum(Clone)", "wait 0.2",
                "touch Character(Clone) Lum(Clone)", "wait 0.2", "show", "touch Character(Clone) Finish(Clone)", "wait 1");

            var run = Host.Show(output, 0);
            Assert.Contains("LumsText: 1\n", run);
            // Each lum gives one jelly toward the 50 the next player level needs.
            Assert.Contains("PlayerJelliesText: 1/50\n", run);
            // The third touch finds no lum left in play.
            Assert.Contains("No active object Lum(Clone)", output);
            Assert.Contains("LumsText: 2\n", Host.Show(output, 1));
            Assert.Contains("PlayerJelliesText: 2/50\n", Host.Show(output, 1));
            Assert.Contains("Tracker: Trophy2Unlocked", output);
        }

        [Fact]
        public void AnInLevelRewardIsMarkedAndGranted()
        {
            var data = Host.Played();
            // ResumeLevelButton closes the reward window and returns to the start panel.
            var output = Host.InFirstLevel(data, "click StartButton", "wait 2", "touch Character(Clone) RewardPickup(Clone)", "wait 2", "show",
                "click ResumeLevelButton", "wait 1", "show", "quit");
            // Collected, the pickup is out of play in a later session.
            var later = Host.InFirstLevel(data, "click StartButton", "wait 2", "touch Character(Clone) RewardPickup(Clone)", "wait 2", "show");

            Assert.Contains("Tracker: ItemRewardCollected {ID=L001_1}", output);
            var run = Host.Show(output, 0);
            Assert.Contains("RewardPickup(Clone)/Collected", run);
            Assert.Contains("KeysText: 1\n", run);
            Assert.Contains("layer Windows: RewardWindow", run);
            Assert.Contains("Canvas/StartPanel", Host.Show(output, 1));
            // Keys stay at 1 from the saved grant, and no second collection is tracked.
            Assert.DoesNotContain("ItemRewardCollected", later);
            Assert.Contains("KeysText: 1\n", Host.Show(later, 0));
        }

        [Fact]
        public void ASwitchTogglesItsLightUntilItBreaks()
        {
            // Show 0 comes before any touch, and each press of Switch(Clone) is followed by a
            // show, so show n follows n presses.
            var output = Play("show", "touch Character(Clone) Switch(Clone)", "wait 0.2", "show", "touch Character(Clone) Switch(Clone)", "wait 0.2", "show",
                "touch Character(Clone) Switch(Clone)", "wait 0.2", "show", "look Cable",
                "touch Character(Clone) SwitchLever(Clone)", "touch Character(Clone) SwitchOverlay(Clone)", "touch Character(Clone) SwitchOnCollision(Clone)",
                "wait 0.6", "show", "look SwitchLever(Clone)");

            // The switch ON1 starts on and breaks after two presses; its cable fades with it.
            Assert.Contains("Switches/SwitchLight(Clone)", Host.Show(output, 0));
            Assert.DoesNotContain("Switches/SwitchLight(Clone)", Host.Show(output, 1));
            Assert.Contains("Switches/SwitchLight(Clone)", Host.Show(output, 2));
            Assert.Contains("Switches/SwitchLight(Clone)", Host.Show(output, 3));
            Assert.Contains("Switch(Clone)/Broken", Host.Show(output, 3));
            // look Cable prints the cable's renderer state, which must read on, with alpha and
            // _FadeValue both 1.
            Assert.Contains("Cable renderer on, alpha 1, _FadeValue 1\n", output);
            // A lever turned by the falling character, an overlay and a surface each switch their light on.
            var others = Host.Show(output, 4);
            // The three sources are touched together and share the 0.6 s wait.
            foreach (var light in new[] { "Lever", "Overlay", "Collision" })
                Assert.Contains(light + "/SwitchLight(Clone)", others);
        }

        [Fact]
        public void ACrumblingPlatformVanishesUnderTheCharacterAndComesBackOnReset()
        {
            var output = Play("show", "touch Character(Clone) Crumble(Clone)", "wait 2", "show", "click PauseButton", "wait 1", "click ResetButton", "wait 3", "show");

            // The leading comma and space match Crumble(Clone)/Platform as its own entry in the
            // visible list.
            Assert.Contains(", Crumble(Clone)/Platform", Host.Show(output, 0));
            Assert.DoesNotContain(", Crumble(Clone)/Platform", Host.Show(output, 1));
            Assert.Contains(", Crumble(Clone)/Platform", Host.Show(output, 2));
        }

        [Fact]
        public void ASecretRoomIsFoundOnlyOnce()
        {
            var data = Host.Played();
            // quit ends each session, so the second one reads what the first saved.
            string[] fallIn = { "click StartButton", "wait 3", "show", "click PauseButton", "wait 1", "show", "quit" };
            var first = Host.InFirstLevel(data, fallIn);
            var second = Host.InFirstLevel(data, fallIn);

            // The character falls from the start into the secret room below it, which unlocks its hint.
            Assert.Contains("layer Windows: SecretRoomOpened", Host.Show(first, 0));
            // The pause panel then shows the room's hint.
            Assert.Contains("LevelRect(Clone)/Hint", Host.Show(first, 1));
            Assert.Contains("SecretCounterText: 0/1\n", Host.Show(first, 1));
            // Already found, the room opens no window the second time.
            Assert.Contains("layer Windows: \n", Host.Show(second, 0));
        }

        [Fact]
        public void ASpecialAttackZoneOpensForAHighEnoughPlayerElseTeaches()
        {
            string[] touch = { "click StartButton", "wait 2", "touch Character(Clone) Barrier", "wait 0.5", "show" };
            var low = Host.InFirstLevel(Host.Played(), touch);
            // Player level 2 is high enough: the barrier is inactive and no tutorial opens.
            var high = Host.InFirstLevel(Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                p.serializedPlayerLevel.playerLevel.Set(2);
            }), touch);

            Assert.Contains("Canvas/Tutorial", Host.Show(low, 0));
            Assert.Contains("No active object Barrier", high);
            Assert.DoesNotContain("Canvas/Tutorial", Host.Show(high, 0));
            // Reaching the zone, the player breaks through with a special attack and plays on.
            var attack = Host.InFirstLevel(Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                p.serializedPlayerLevel.playerLevel.Set(2);
            }), "click StartButton", "wait 2", "touch Character(Clone) SpecialZone(Clone)", "frames 1", "show", "wait 1.1", "show");
            Assert.Contains("AudioController: play break_characterbarrier", attack);
            Assert.DoesNotContain("Canvas/PlayingPanel", Host.Show(attack, 0));
            Assert.Contains("Canvas/PlayingPanel", Host.Show(attack, 1));
        }

        [Fact]
        public void AMovingPlatformFollowsItsPathAndStartsOverOnReset()
        {
            // Four positions are printed: before start, 2 s after start, 0.5 s later, and 0.2 s
            // after Reset.
            var output = Host.InFirstLevel(Host.Played(), "where MovingPlatform", "click StartButton", "wait 2", "where MovingPlatform",
                "wait 0.5", "where MovingPlatform", "click PauseButton", "wait 1", "click ResetButton", "wait 0.2", "where MovingPlatform");

            var x = XPositions(output, "MovingPlatform");
            Assert.Equal(4, x.Length);
            Assert.True(x[1] > x[0] && x[2] > x[1]);
            // The check is exact equality: reset puts the platform back on its starting x.
            Assert.Equal(x[0], x[3]);
        }

        [Fact]
        public void AForceFieldPushesTheCharacterAlongItsPath()
        {
            // The second position is taken 0.2 s after touching the field, and lies further right.
            var output = Play("where Character(Clone)", "touch Character(Clone) ForceField(Clone)", "wait 0.2", "where Character(Clone)");

            var x = XPositions(output, "Character(Clone)");
            Assert.Equal(2, x.Length);
            Assert.True(x[1] > x[0]);
        }

        [Fact]
        public void AKeyOpensItsDoorAndIsLostOnDeath()
        {
            var opened = Play("touch Character(Clone) Key(Clone)", "wait 0.2", "touch Character(Clone) Door(Clone)", "wait 0.5", "show");
            // The spikes kill the character, which loses the key, so the door stays closed.
            var dropped = Play("touch Character(Clone) Key(Clone)", "wait 0.2", "touch Character(Clone) Spikes(Clone)", "wait 0.5",
                "touch Character(Clone) Door(Clone)", "wait 0.5", "show");

            Assert.Contains("Door(Clone)/Open", Host.Show(opened, 0));
            Assert.DoesNotContain("Door(Clone)/Open", Host.Show(dropped, 0));
        }
    }
}
