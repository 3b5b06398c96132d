/*
 * Drives the character, treasure, puzzle and mini-game screens on profiles written by
 * Host.DataPathWithProfile, mostly with rewards queued for the main menu and collected first
 * through Then. Each run through Host.RunIn is a separate host process, so a later run on the same
 * data path sees what an earlier one saved before quit. One test uses Host.RunHere instead,
 * reaching into the running game by reflection to fix the chest's rewards before the first
 * command.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. Host.RunHere swaps the
    /// process-wide Console streams and sets GAME_DATA, so two such runs must not overlap.
    /// </summary>
    [Collection("Host in this process")]
    public class CollectionTests
    {
        /// <summary>
        /// Starts from the Host defaults and marks the intro done, so the first story counts as
        /// seen. Each reward id is queued with Host.Queue, to be granted in the main menu.
        /// </summary>
        static string Profile(int premium = 10, int keys = 0, params string[] rewards)
        {
            return Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                p.serializedResources.premium1.Set(premium);
                p.serializedResources.keys.Set(keys);
                Host.Queue(p, rewards);
            });
        }

        /// <summary>Taps to the map and collects the queued rewards, one window after the other.</summary>
        static readonly string[] Collect = { "click PlayButton", "wait 3", "click CollectButton", "wait 3", "click CollectButton", "wait 3", "click CollectButton", "wait 3" };

        /// <summary>
        /// Puts Collect before the commands, so the queued reward windows are closed before the
        /// screens under test are opened.
        /// </summary>
        static string[] Then(params string[] commands)
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(Collect, commands));
        }

        [Fact]
        public void ViewingAndSelectingACharacterAndTheSelectionIsKept()
        {
            var data = Profile(10, 0, "EGG_2", "CHAR_2");
            // quit ends the session, so the selection is in the data path that the next process
            // reads.
            var output = Host.RunIn(data, Then("click CharactersButton", "wait 1", "click ViewButton2", "wait 1", "show", "click SelectButton2", "wait 1", "show", "quit"));
            var again = Host.RunIn(data, "click PlayButton", "wait 1", "click CharactersButton", "wait 1", "show");
            // Without the EGG_2 and CHAR_2 rewards the second character stays locked, so
            // SelectButton2 is not active and the first character stays selected.
            var locked = Host.RunIn(Profile(), "click PlayButton", "wait 1", "click CharactersButton", "wait 1", "click ViewButton2", "wait 1", "click SelectButton2", "wait 1", "show");

            var viewed = Host.Show(output, 0);
            Assert.Contains("Character2/Shown", viewed);
            Assert.DoesNotContain("Character1/Shown", viewed);
            Assert.Contains("Character1/Selected", viewed);
            Assert.Contains("Look: Character2Selected\n", viewed);
            Assert.Contains("Character2/Selected", Host.Show(output, 1));
            Assert.Contains("Character2/Selected", Host.Show(again, 0));
            Assert.DoesNotContain("Character1/Selected", Host.Show(again, 0));
            Assert.Contains("No active button SelectButton2", locked);
            Assert.Contains("Character1/Selected", Host.Show(locked, 0));
        }

        [Fact]
        public void AnEggUnlocksACharacterAndTheMiniGamePuzzleHatchesIt()
        {
            // EGG_2 makes the second character UNLOCKED, and it is shown as an egg until it
            // hatches.
            var egg = Host.RunIn(Profile(10, 0, "EGG_2", "EGG_9"), Then("click CharactersButton", "wait 1", "show"));
            var hatched = Host.RunIn(Host.DataPathWithProfile(p =>
            {
                p.serializedLevels.Add(Host.Done("Intro"));
                // Puzzle 5 has tiles 0 to 5 unlocked, which its treasure accepts as complete, so
                // collecting the treasure hatches the character.
                var puzzle = new SerializedPuzzle(5);
                puzzle.unlockedPuzzleTilesIds.AddRange(new[] { 0, 1, 2, 3, 4, 5 });
                p.serializedPuzzles.Add(puzzle);
            }), "click PlayButton", "wait 1", "click TreasuresButton", "wait 2", "click 5", "wait 1", "click CollectTreasureButton", "wait 3", "show",
                "click CollectButton", "wait 1", "click TreasuresBackButton", "wait 1", "click CharactersButton", "wait 1", "show");

            Assert.Contains("Character2/UNLOCKED", Host.Show(egg, 0));
            Assert.Contains("Look: Character2Egg\n", Host.Show(egg, 0));
            // The queued EGG_9 reward must pass without any exception in the output.
            Assert.DoesNotContain("Exception", egg);
            Assert.Contains("RewardHeader: New character\n", Host.Show(hatched, 0));
            Assert.Contains("Look: Character2Selected\n", Host.Show(hatched, 0));
            Assert.Contains("Character2/HATCHED", Host.Show(hatched, 1));
        }

        [Fact]
        public void ACompleteTreasureGivesItsRewardAndAnIncompleteOneIsRefused()
        {
            // On the default profile treasure 4 can be collected and treasure 2 cannot: its
            // collect is refused, and the run goes on with ConfirmUnlocksButton.
            var output = Host.RunIn(Profile(), "click PlayButton", "wait 1", "click TreasuresButton", "wait 2", "show", "click 4", "wait 1",
                "click CollectTreasureButton", "wait 3", "show", "click CollectButton", "wait 1", "click 2", "wait 1", "click CollectTreasureButton",
                "wait 1", "click ConfirmUnlocksButton", "wait 1", "show");

            Assert.Contains("Puzzle/NewTreasure", Host.Show(output, 0));
            var collected = Host.Show(output, 1);
            Assert.Contains("RewardHeader: Egg\n", collected);
            Assert.Contains("4/Collected", collected);
            Assert.Contains("Treasure not complete", output);
            var confirmed = Host.Show(output, 2);
            Assert.DoesNotContain("2/Collected", confirmed);
            Assert.DoesNotContain("Puzzle/NewTreasure", confirmed);
        }

        [Fact]
        public void PuzzleTilesComeFromRewardsAndHintsCostPremium()
        {
            // Starts with 100 premium and the PT_1_2 reward, which unlocks a tile of puzzle 1;
            // look SelectedTile prints that tile's binding.
            var output = Host.RunIn(Profile(100, 0, "PT_1_2"), Then("click TreasuresButton", "wait 2", "click 1", "wait 1", "show", "look SelectedTile",
                "click BuyHintButton", "wait 1", "show", "click BuyHintButton", "wait 1", "show", "click 2", "wait 1", "show"));

            var found = Host.Show(output, 0);
            Assert.Contains("1/Unlocked", found);
            Assert.Contains("Hint(Clone)/TileFound", found);
            Assert.Contains("SelectedPuzzleTileBinding 1\n", output);
            Assert.Contains("PremiumText: 100\n", found);
            // One hint costs 20, taking premium from 100 to 80. The second click finds
            // BuyHintButton inactive, so premium stays at 80.
            Assert.Contains("PremiumText: 80\n", Host.Show(output, 1));
            Assert.Contains("PremiumText: 80\n", Host.Show(output, 2));
            Assert.Contains("No active button BuyHintButton", output);
            Assert.DoesNotContain("Exception", output);
            // Puzzle 2, selected afterwards, shows no found-tile hint.
            Assert.DoesNotContain("Hint(Clone)/TileFound", Host.Show(output, 3));
        }

        [Fact]
        public void TheMiniGameChestSpendsAKeyForARewardAndNeedsOneAndItsThirdPlayGivesAPuzzleTile()
        {
            // Used as is by the one-key and no-key runs, and as the start of the three-play run.
            string[] open = { "click PlayButton", "wait 1", "click MiniGameButton", "wait 1", "click OpenChestButton", "wait 3", "show", "click CollectButton", "wait 2", "show" };
            var output = Host.RunIn(Profile(10, 1), open);
            var noKey = Host.RunIn(Profile(10, 0), open);
            // A reward window, then a silent reward, then the third play's puzzle tile in its window.
            var third = Host.RunHere(Profile(10, 3), game =>
            {
                // instance is a public static property, and FlattenHierarchy also finds it when a
                // base type declares it. It is read once the first scene stands, before any
                // command runs.
                var manager = game.GetType("MiniGameManager").GetProperty("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(null);
                var fixedRewards = (Dictionary<int, string>)manager.GetType().GetField("fixedRewards").GetValue(manager);
                // Overwriting entries 1 and 2 fixes what the earlier plays give, Gems and then
                // jellies. The profile's three keys pay for the three plays.
                fixedRewards[1] = "PREMIUM_15";
                fixedRewards[2] = "JELLIES_5";
            }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(open, new[] { "click OpenChestButton", "wait 3", "click OpenChestButton", "wait 3", "show", "click CollectButton", "wait 2", "show" })));

            Assert.Contains("Tracker: ResourceSpent {type=Keys, amount=1, location=MinigameReward}", output);
            Assert.Matches("ChestReward: (Gems|Keys|Energy|Maximum energy|Lums|Puzzle tile)\n", Host.Show(output, 0));
            Assert.DoesNotContain("ResourceSpent", noKey);
            // Without a key the chest spends nothing, and its reward text stays empty.
            Assert.Contains("ChestReward: \n", noKey);
            Assert.Contains("RewardHeader: Gems\n", Host.Show(third, 0));
            Assert.Contains("ChestReward: Puzzle tile\n", Host.Show(third, 2));
            Assert.Contains("Container: Minigame\n", Host.Show(third, 2));
            Assert.Contains("RewardItem: PuzzleTile\n", Host.Show(third, 2));
            Assert.Contains("TipManager added new Tip: LC_ProTipPuzzle", third);
            // Once the puzzle-tile window is collected, the tutorial window is on top.
            Assert.Contains("layer Windows: Tutorial", Host.Show(third, 3));
            Assert.DoesNotContain("Error", third);
        }
    }
}
