/*
 * Serializable tip entry with an optional unlocking requirement; a null requirement makes the tip
 * available as soon as the manager initializes.
 */
using System;
using UnityEngine;

[Serializable]
public class ProTip
{
	public string proTipString;

	public AProTipRequirement requirement;

	public bool showInNotifications = true;
}
