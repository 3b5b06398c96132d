namespace TordeRel
{
	/// <summary>
	/// Shows a change of a value; delta is the last change, and dependants hear of each one.
	/// </summary>
	public class ValueChangedEffect : InitializationBehaviour
	{
		public int delta;

		protected void OnValueChanged(int delta)
		{
			this.delta = delta;
			SetChanged();
		}
	}
}
