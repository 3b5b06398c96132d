/*
 * Builds the trophy stats panels for the selected level. It makes either one special-trophy panel
 * or three regular ones, each instantiated from the prefab that matches its trophy type and told
 * which trophy slot to bind. OnServiceChanged caches the level name and the special-unlocked flag,
 * so panels are rebuilt only when the level changes or the flag flips. In the scene named "Level"
 * the flag reflects the state at level start, and in other scenes the current state.
 */
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Linq;

public class TrophyStatsCreator : InitializationBehaviour
{
    public List<TrophyStatsTrophyTarget> trophyPrefabs;

    IBinding<LevelTargetInfo> selectedLevelbinding;
    public GameObject[] trophyStatsParents;
    List<GameObject> createdPrefabs = new List<GameObject>();
    /// <summary>
    /// Null means no panels exist for the current level yet, which forces the next update to
    /// rebuild.
    /// </summary>
    bool? specialTrophy = null;
    string levelName;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out selectedLevelbinding)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Without a selected level the panels stay as they are.
        if (HasChanged(selectedLevelbinding) && selectedLevelbinding.Data != null)
        {
            if (selectedLevelbinding.Data.name != levelName)
            {
                // Clearing the cached flag on a level switch forces a rebuild even if the new
                // level's flag equals the old one.
                specialTrophy = null;
            }

            bool isLevelScene = SceneManager.GetActiveScene().name.Equals("Level");

            bool isSpecialTrophyUnlocked = isLevelScene ? selectedLevelbinding.Data.WasSpecialTrophyUnlockedOnLevelstart() : selectedLevelbinding.Data.IsSpecialTrophyUnlocked();

            if (specialTrophy == null || specialTrophy.Value != isSpecialTrophyUnlocked)
            {
                specialTrophy = isSpecialTrophyUnlocked;
                levelName = selectedLevelbinding.Data.name;
                ReCreateObjects();
            }
        }
    }

    public void ReCreateObjects()
    {
        for (int i = 0; i < createdPrefabs.Count; i++)
        {
            Destroy(createdPrefabs[i]);
        }
        createdPrefabs.Clear();

		// Reads specialTrophy.Value, so specialTrophy must already be set, as OnServiceChanged
		// does before calling.
		if (specialTrophy.Value == true)
		{
			using (Initializer.Lock())
			{
				var selectedTrophyType = selectedLevelbinding.Data.GetTrophyBinding(4).getTrophyType();
				// Enumerable.First throws if no prefab entry has this trophy type.
				var selectedTrophyPrefab = trophyPrefabs.First(x => x.type == selectedTrophyType);
				
				// The special panel goes under the fourth parent, which is index 3.
				GameObject tr = GameObjectHelper.Instantiate(selectedTrophyPrefab.trophyStatsObject, trophyStatsParents[3].transform);

				tr.GetComponent<TrophyRootBinding>().trophyId = 4;

				createdPrefabs.Add(tr);
			}
		}
		else
		{
			using (Initializer.Lock())
			{
				// Slots 1 to 3 map to parents 0 to 2. For example, trophy 2 goes under
				// trophyStatsParents[1].
				for (int i = 1; i < 4; i++)
				{
					var selectedTrophyType = selectedLevelbinding.Data.GetTrophyBinding(i).getTrophyType();
					var selectedTrophyPrefab = trophyPrefabs.First(x => x.type == selectedTrophyType);

					GameObject tr = GameObjectHelper.Instantiate(selectedTrophyPrefab.trophyStatsObject, trophyStatsParents[i-1].transform);
					
					tr.GetComponent<TrophyRootBinding>().trophyId = i;

					createdPrefabs.Add(tr);
				}
			}
		}
    }
}
