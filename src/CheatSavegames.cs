/*
 * Adds a button to the cheat GUI for each assigned non-null savegame asset. Clicking a button
 * stores that asset's bytes as the profile to load, destroys the scene's objects and reloads the
 * first scene.
 */
using TordeRel.CheatGui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cursor = TordeRel.CheatGui.Cursor;

public class CheatSavegames : TordeRel.InitializationBehaviour
{
    [SerializeField]
    private List<TextAsset> savegames = new List<TextAsset>();
    
    [CheatGuiCustomContent]
    private Cursor DrawSavegameButtons(Cursor cursor, bool isRenderingPass)
    {
        for (int i = 0; i < savegames.Count; i++)
        {
            TextAsset savegame = savegames[i];
            if (savegame != null)
            {
                // Space is taken on every pass, so the layout pass and the rendering pass agree on
                // the height even though the button is only drawn while rendering.
                Rect rect = cursor.Allocate(CheatGui.lineHeight);
                if (isRenderingPass && GUI.Button(rect, savegame.name, CheatGui.buttonStyle))
                {
                    // Profile is accessed through its type name, so the bytes are held outside the
                    // objects destroyed below.
                    Profile.profileToLoadOnRestart = savegame.bytes;
                    Restart();
                }
                cursor.Allocate(5f);
            }
        }
        return cursor;
    }

    private void Restart()
    {
        // FindObjectsOfType returns only active objects, and Destroy is deferred, so this
        // component finishes the call before it goes away.
        foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
        {
            Object.Destroy(gameObject);
        }
        SceneManager.LoadScene(0);
    }
}
