// Stand-in for the platform's native dialog that invites the player's friends to the game (see
// README): there are no friends to pick here, so opening it is only logged and it reports that
// none were invited.
using System;
using UnityEngine;

public static class NativeInviteDialog
{
    public static void Open(Action<int> onClosed)
    {
        Debug.Log("NativeInviteDialog: invite friends");
        onClosed(0);
    }
}
