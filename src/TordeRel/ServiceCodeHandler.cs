using System;

namespace TordeRel.UnlockCode
{
	/// <summary>
	/// Grants from service codes: currency (0 is premium) and levels unlocked up to a given one.
	/// </summary>
	public static class ServiceCodeHandler
	{
		public static event Action<int, int> CurrencyGiven;
		public static event Action<int, int> AllLevelsUpToGivenLevelUnlocked;
	}
}
