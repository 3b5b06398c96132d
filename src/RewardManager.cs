/*
 * Grants rewards to the player and offers a cheat-GUI page for toggling level rewards.
 * CollectReward(Reward) needs the reward cached in RewardProfile and only caches an uncached one.
 * A cached reward updates the selected level when its container is Ingame, becomes SelectedReward,
 * opens RewardWindow unless silent, and then goes by reward type to a private overload that
 * updates one manager or profile.
 */
using TordeRel;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable()]
public class RewardManager : SingletonInitializationBehaviour<RewardManager> {
    /// <summary>
    /// Only Ingame is tested in this class: it marks the reward on the selected level, raises
    /// OnIngameRewardGathered and tracks the pickup.
    /// </summary>
    public enum RewardContainerType {
        Puzzle,
        Ingame,
        Facebook,
        MapTreasure,
        RewardedVids,
        LevelUp,
        Egg,
        Minigame
    }
    
    private IBinding<LevelTargetInfo> selectedLevelInfoBinding;
    private TreasureManager treasureManager;
    private PuzzleManager puzzleManager;
    private CharacterManager characterManager;
    private PremiumProfile coinProfile;
    private PlayerLevelManager playerLevelManager;
    private EnergyManager energyManager;
    private GameTracker gameTracker;
    private RewardProfile rewardProfile;
    private KeysProfile keysProfile;

    /// <summary>
    /// Index into LevelPackages.instance.levelPackages for the cheat page, kept across draws and
    /// moved by the &lt; and &gt; buttons.
    /// </summary>
    private int selectedLevelPackage = 0;

    [SerializeField]
    private List<RewardPrefabs> rewardPrefabs;
    
    public event Action<Reward> OnIngameRewardGathered;

    private Reward _selectedReward;
    public Reward SelectedReward {
        get { return _selectedReward; }
        private set {
            if (_selectedReward == value) {
                return;
            }
            _selectedReward = value;
        }
    }

    /// <summary>
    /// All ten services are awaited with the base awake; the CollectReward methods use them without
    /// null checks.
    /// </summary>
    protected override IEnumerable AwakeEx() {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref treasureManager), GetService(ref puzzleManager), GetService(ref characterManager)
            , GetService(ref selectedLevelInfoBinding), GetService(ref coinProfile), GetService(ref playerLevelManager)
            , GetService(ref energyManager), GetService(ref gameTracker) , GetService(ref rewardProfile), GetService(ref keysProfile));
    }

    /// <summary>
    /// Only records the reward in RewardProfile's cache under the given requirement type; nothing
    /// is granted here.
    /// </summary>
    public void CollectReward(Reward reward, SerializedUngatheredReward.CollectionRequirementType requirementType) {
        rewardProfile.CreateCachedRewardFromGameData(requirementType, reward);
    }

    public void CollectReward(Reward reward) {
        // An uncached reward is cached as Ingame and the method returns, so this call grants
        // nothing.
        if(!rewardProfile.isRewardCached(reward)) {
            Debug.Log("Tried to Collect a reward which wasnt cached! I'll cache it for u!");
            CollectReward(reward, SerializedUngatheredReward.CollectionRequirementType.Ingame);
            return;
        }
        // Only Ingame rewards touch the selected level: it marks the reward collected, listeners
        // are notified and the pickup is tracked.
        if (reward.prefabContainerType == RewardContainerType.Ingame) {
            selectedLevelInfoBinding.Data.CollectLevelReward(reward);
            if (OnIngameRewardGathered != null) {
                OnIngameRewardGathered(reward);
            }
            TrackItemGathered(reward);
        }
        

        SelectedReward = reward;

        // A puzzle tile reward selects its puzzle as treasure by id; otherwise the earlier
        // selected treasure stays and is still flagged changed below.
        var puzzleRewardConfig = reward.config as PuzzleTileRewardConfigEntry;
        if (puzzleRewardConfig != null)
        {
            treasureManager.SelectedTreasure = puzzleManager.puzzles.FirstOrDefault(p => p.puzzleId == puzzleRewardConfig.puzzleId);
        }

        if (treasureManager.SelectedTreasure != null)
        {
            treasureManager.SelectedTreasure.SetChanged();
        }

        // This sets the Windows/RewardWindow state that RewardCollectionRequirement.RequirementMet
        // rejects; silent rewards skip the window.
        if (!reward.silent)
        {
            LayerManager.instance.Set("Windows", "RewardWindow", true);
        }
        SetChanged();

        // Each case casts config with as, and that static type picks the matching private
        // overload; reward types without a case get no grant.
        switch (reward.GetRewardType())
        {
            case (Reward.RewardType.PuzzleTile):
                CollectReward(reward.config as PuzzleTileRewardConfigEntry);
                break;
            case (Reward.RewardType.CharacterEgg):
                CollectReward(reward.config as CharacterEggRewardConfigEntry);
                break;
            case (Reward.RewardType.Character):
                CollectReward(reward.config as CharacterRewardConfigEntry);
                break;
            case (Reward.RewardType.Premium):
                CollectReward(reward.config as PremiumRewardConfigEntry, reward.resourceLocation);
                break;
            case (Reward.RewardType.Jellies):
                CollectReward(reward.config as JelliesRewardConfigEntry);
                break;
            case (Reward.RewardType.Energy):
                CollectReward(reward.config as EnergyRewardConfigEntry, reward.resourceLocation);
                break;
            case (Reward.RewardType.MaxEnergyPlus1):
                CollectReward(reward.config as MaxEnergyPlus1RewardConfigEntry, reward.resourceLocation);
                break;
            case (Reward.RewardType.Key):
                CollectReward(reward.config as KeyRewardConfigEntry, reward.resourceLocation);
                break;
        }
    }

    /// <summary>
    /// Tracks the key of the selected level's reward entry with a matching rewardId. With no match,
    /// FirstOrDefault gives the default pair whose Value is null, so a warning is logged and
    /// tracking still runs with the default key.
    /// </summary>
    private void TrackItemGathered(Reward reward)
    {
        var levelInfo = selectedLevelInfoBinding.Data;
        var levelRewardEntry = levelInfo.rewards.FirstOrDefault(x => x.Value.rewardId == reward.rewardId);
        if(levelRewardEntry.Value==null)    Debug.LogWarning("Could not find reward in level "+levelInfo.name+" with reward ID "+reward.rewardId);
        gameTracker.TrackItemRewardCollected(levelInfo, levelRewardEntry.Key);
    }

    /// <summary>
    /// Unlocks the tile and selects its puzzle and tile. For puzzle 5 the unlocked state is read
    /// before UnlockPuzzleTile, so the tutorial starts only if that puzzle was locked before this
    /// tile.
    /// </summary>
    private void CollectReward(PuzzleTileRewardConfigEntry puzzleTileRewardConfigEntry)
    {
        var puzzleId = puzzleTileRewardConfigEntry.puzzleId;
        var tileId = puzzleTileRewardConfigEntry.tileId;
        if (puzzleId == 5 && !puzzleManager.IsPuzzleUnlocked(5))
        { StartCoroutine(ShowTutorialWhenRewardCollected("TUT_FIRSTTILEMINIGAMECHAR")); }
        puzzleManager.UnlockPuzzleTile(puzzleId, tileId);
        treasureManager.SelectedTreasure = puzzleManager.getPuzzle(puzzleId);
        puzzleManager.selectedPuzzleTile = tileId;
    }

    /// <summary>
    /// Polls once per frame until the Windows layer holds its empty state, such as after the
    /// RewardWindow opened by CollectReward closes.
    /// </summary>
    private IEnumerable ShowTutorialWhenRewardCollected(string tutorialID)
    {
        while (!LayerManager.instance.IsSet("Windows", String.Empty)) { yield return null; }

        TutorialManager.instance.ShowTutorial(tutorialID, "LC_PuzzleKeyGameText");
    }

    private void CollectReward(CharacterRewardConfigEntry characterRewardConfigEntry)
    {
        var character = characterManager.GetCharacter(characterRewardConfigEntry.characterId);
        if (character != null)
        {
            character.HatchCharacter();
        }
    }

    /// <summary>
    /// A CharacterEgg reward only unlocks the character without hatching it; an unknown characterId
    /// is ignored.
    /// </summary>
    private void CollectReward(CharacterEggRewardConfigEntry characterRewardConfigEntry)
    {
        var character = characterManager.GetCharacter(characterRewardConfigEntry.characterId);
        if (character != null)
        {
            character.UnlockCharacter();
        }
    }

    private void CollectReward(PremiumRewardConfigEntry coinsRewardConfigEntry, GameTracker.ResourceLocation resourceLocation) {
        coinProfile.IncreasePremium(coinsRewardConfigEntry.amount, resourceLocation);
    }

    private void CollectReward(JelliesRewardConfigEntry jelliesRewardConfigEntry) {
        playerLevelManager.AddJellies(jelliesRewardConfigEntry.amount);
    }

    private void CollectReward(EnergyRewardConfigEntry energyRewardConfig, GameTracker.ResourceLocation resourceLocation) {
        energyManager.IncreaseCustomAmountEnergy(energyRewardConfig.amount,resourceLocation);
    }

    private void CollectReward(MaxEnergyPlus1RewardConfigEntry maxEnergyRewardConfig, GameTracker.ResourceLocation resourceLocation) {
        energyManager.CollectMaxEnergyPlus1Package(resourceLocation);
    }

    private void CollectReward(KeyRewardConfigEntry keyRewardConfig, GameTracker.ResourceLocation resourceLocation) {
        keysProfile.IncreaseKeys(keyRewardConfig.amount, resourceLocation);
    }

    [Serializable]
    public class RewardPrefabs {
        public Reward.RewardType rewardType;
        public GameObject rewardPrefab;
        public GameObject rewardPrefab_small;
        public GameObject rewardInfoPrefab;
        public GameObject rewardTeaserPrefab;
    }

    /// <summary>
    /// Returns null for a null reward or when no entry matches the reward's type.
    /// </summary>
    public RewardPrefabs GetRewardPrefab(Reward reward) {
        if(reward == null) {
            return null;
        }
        return rewardPrefabs.FirstOrDefault(r => r.rewardType == reward.GetRewardType());
    }

    /// <summary>
    /// Cheat-GUI page listing each target of the selected package with a Collected toggle per
    /// reward. Cursor.Allocate runs on every pass so the layout stays the same, while GUI calls run
    /// only when isRenderPass is true.
    /// </summary>
    [TordeRel.CheatGui.CheatGuiCustomContent]
    private TordeRel.CheatGui.Cursor DrawRewards(TordeRel.CheatGui.Cursor cursor, bool isRenderPass)
    {
        var packages = LevelPackages.instance.levelPackages;

        if (packages.Count == 0)
        {
            return cursor;
        }

        var currentPackage = packages[selectedLevelPackage];

        {//create UI for package selection 
            Rect rect = cursor.Allocate(TordeRel.CheatGui.CheatGui.lineHeight);
            // The row keeps 7/8 of its width and splits that into eight slots: one for <, six for
            // the name, one for >. For an 800-wide row w becomes 87.5, and the parts take 87.5,
            // 525 and 87.5.
            float w = rect.width / 8f;
            rect.width -= w;
            w = rect.width / 8f;
            rect.width = w;
            int change = 0;
            if (isRenderPass && GUI.Button(rect, "<", TordeRel.CheatGui.CheatGui.buttonStyle))
            {
                change = -1;
            }
            rect.x += rect.width;
            rect.width = 6f*w;
            if (isRenderPass)
            {
                GUIStyle style = new GUIStyle(TordeRel.CheatGui.CheatGui.labelStyle);
                style.alignment = TextAnchor.MiddleCenter;
                style.fontStyle = FontStyle.Bold;
                GUI.Label(rect, currentPackage.name, style);
            }
            rect.x += rect.width;
            rect.width = w;
            if (isRenderPass && GUI.Button(rect, ">", TordeRel.CheatGui.CheatGui.buttonStyle))
            {
                change = 1;
            }
            // change stays 0 outside the render pass; the stepped index is passed to WrapIndex
            // with the package count.
            selectedLevelPackage = TordeRel.Math.NumberHelper.WrapIndex(selectedLevelPackage + change, packages.Count);
        }

        foreach (TargetInfo tgtInfo in currentPackage.targets) {
            var name = string.Empty;
            var _info = tgtInfo as LevelTargetInfo;
            if (_info != null) {
                name = _info.index + " ";
            }
            name += tgtInfo.name;
            var rect = cursor.Allocate(TordeRel.CheatGui.CheatGui.labelStyle, name);
            if(isRenderPass) {
                GUIStyle style = new GUIStyle(TordeRel.CheatGui.CheatGui.labelStyle);
                style.fontStyle = FontStyle.Bold;
                GUI.Label(rect, name, style);
            }

            // Rewards sit 10 to the right of their target; the matching -10 after the level block
            // restores the cursor for the next target.
            cursor.Indent(10f);
            if(tgtInfo.GetTargetType() == TargetInfo.TargetType.LEVEL) {
                LevelTargetInfo levelTargetInfo = (LevelTargetInfo)tgtInfo;

                foreach(var rewardNameValuePair in levelTargetInfo.rewards) {

                    rect = cursor.Allocate(TordeRel.CheatGui.CheatGui.lineHeight);
                    rect.width /= 2f;

                    if (isRenderPass)
                    {
                        GUI.Label(rect, "(" + rewardNameValuePair.Value.rewardId + ") " + rewardNameValuePair.Value.GetRewardType().ToString(), TordeRel.CheatGui.CheatGui.labelStyle);
                    }
                    // Moving both edges by the width shifts the rect into the right half of the
                    // row and keeps its width.
                    var offsetX = rect.width;
                    rect.xMin += offsetX;
                    rect.xMax += offsetX;

                    var isCollected = levelTargetInfo.IsRewardCollected(rewardNameValuePair.Value);
                    if (isRenderPass)
                    {
                        var newIsCollected = GUI.Toggle(rect, isCollected, "Collected", TordeRel.CheatGui.CheatGui.toggleStyle);
                        if (isCollected != newIsCollected)
                        {
                            if (newIsCollected)
                            {
                                // The container type decides the path in CollectReward. Only
                                // Ingame marks the level reward collected, on the selected level,
                                // so it is used only for that level inside the Level scene.
                                rewardNameValuePair.Value.prefabContainerType = (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level" && levelTargetInfo == selectedLevelInfoBinding.Data)?(RewardContainerType.Ingame):(RewardContainerType.RewardedVids);
                                // The grant then takes the same caching check and type dispatch as
                                // real rewards, so an uncached reward is only cached on this
                                // click.
                                rewardNameValuePair.Value.resourceLocation = GameTracker.ResourceLocation.CheatGuiSource;
                                CollectReward(rewardNameValuePair.Value);
                            }
                            else
                            {
                                // Unchecking clears the collected state in TargetProfile by the
                                // reward's key and flags the level changed.
                                TargetProfile.instance.SetRewardUncollected(levelTargetInfo, rewardNameValuePair.Key);
                                levelTargetInfo.SetChanged();
                            }
                        }
                    }
                }


            }

            cursor.Indent(-10f);
        }

        return cursor;
    }
}
