/*
 * A world-space rectangle, Rect offset by the object's position, that becomes the CameraMover's
 * active rect when the character's position enters it. Secret rects register with the selected
 * level's data during init and unregister on destroy. On entry they unlock the secret room and, if
 * a hint child exists, the hint. Update relies on cameraMover and charPhysics, which AwakeEx
 * fetches after waiting for the CharacterPhysics service.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

[ExecuteInEditMode, SerializeWithLevel]
public class LevelRect : InitializationBehaviour
{
    [SerializeFieldWithLevel(0)]
    public string id;

    [SerializeFieldWithLevel(1)]
    public Rect Rect;

    [SerializeFieldWithLevel(2)]
    public bool secret;

    private CameraMover cameraMover;
    private CharacterPhysics charPhysics;
    private IBinding<LevelTargetInfo> selectedLevelBinding;
    private LayerManager layerManager;

    private bool secretHintAvailable;

    readonly LayerState ls = new LayerState("Windows", "SecretRoomOpened");

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref cameraMover), GetService(ref selectedLevelBinding), GetService(ref layerManager));

        yield return WaitForServiceAlive<CharacterPhysics>();

        yield return GetService(ref charPhysics);

        if (selectedLevelBinding.Data != null && secret)
        {
            // Passing true makes inactive hint children count as well.
            secretHintAvailable = GetComponentInChildren<IsSecretLevelRectHintUnlockedVisibility>(true) != null;
            selectedLevelBinding.Data.RegisterSecret(id, secretHintAvailable);
        }
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();

        if (secret && selectedLevelBinding.Data != null)
        {
            selectedLevelBinding.Data.UnRegisterSecret(id);
        }
    }

    private void Update()
	{
        if (cameraMover.ActiveRect == this)
        {
            // Returning early while this rect is already active means the handover and unlock
            // logic run only on entry.
            return;
        }

        if (overlapRect(charPhysics.gameObject.transform.position))
        {
            cameraMover.ActiveRect = this;
            if (secret)
            {
                // The layer change happens only on the first unlock of this room.
                if (!selectedLevelBinding.Data.IsLevelSecretRoomUnlocked(id))
                {
                    selectedLevelBinding.Data.UnlockLevelSecretRoom(id);
                    layerManager.Set(ls.layer, ls.state, false);
                }

                if (secretHintAvailable && !selectedLevelBinding.Data.IsLevelSecretHintUnlocked(id))
                {
                    selectedLevelBinding.Data.UnlockLevelSecretHint(id);
                }
            }
        }
	}

    private bool overlapRect(Vector2 vec)
    {
        // Bounds are inclusive, so a point on an edge shared by two rects overlaps both. With the
        // transform at (0,0) and Rect (2,0,4,3), x spans 2 to 6 and y spans 0 to 3.
        if (vec.x <= transform.position.x + Rect.x + Rect.width && vec.x >= transform.position.x + Rect.x &&
            vec.y <= transform.position.y + Rect.y + Rect.height && vec.y >= transform.position.y + Rect.y)
        {
            return true;
        }

        return false;
    }
}
