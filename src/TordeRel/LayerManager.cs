/*
 * Keeps the current state of named layers, starting each at its configured start state, and lets
 * callers set, query and restore them. A layer can own a stack of earlier states: a set can push
 * the replaced state, setting a state already on the stack unwinds back to it, and setting the
 * empty state clears the stack. Each actual change raises LayerChanged with the old and new state,
 * then calls SetChanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace TordeRel
{

	public class LayerManager : SingletonInitializationBehaviour<LayerManager>
{

		public delegate void LayerChangeListener(
			string layer,
			string oldState, 
			string newState);

		public event LayerChangeListener LayerChanged;

	[SerializeField]
		private LayerDefinition[] layerDefinitions;

		[SerializeField]
		private List<LayerStack> layerStacks = new List<LayerStack>();

	/// <summary>
	/// Built by name in AwakeEx, and duplicate names make ToDictionary throw; Set, GetLayerState
	/// and IsSet rely on it, so they need AwakeEx to have run.
	/// </summary>
	private Dictionary<string, LayerDefinition> layerLookUp;

	protected override IEnumerable AwakeEx ()
	{

			// set start values
			foreach (var layerDefinition in layerDefinitions) {
					// Each layer starts from buildStartState, whatever state was serialized.
					layerDefinition.state = layerDefinition.buildStartState;
			}

			layerLookUp = layerDefinitions.ToDictionary (x => x.name, x => x);

			return base.AwakeEx ();
	}

	public void Set (LayerState state, bool oldLayerToStack = false)
	{
			this.Set (state.layer, state.state, oldLayerToStack);

	}

	public void Set (string layerName, string state, bool oldLayerToStack = false)
	{

			if (!layerLookUp.ContainsKey (layerName)) {
					Debug.LogWarning ("Undefined layer " + StringHelper.Quoted (layerName));
					return;
			}

			var layerDefinition = layerLookUp [layerName];

			// Re-setting the current state does nothing: no stack change and no event.
			if (layerDefinition.state != state) {

					var layerStack = layerStacks.FirstOrDefault (x => x.layer == layerName);

					// if reset to default clear stack
					if (string.IsNullOrEmpty (state)) {
							// The empty state is the default. Once the stack is cleared it can't
							// match below, though oldLayerToStack still pushes the replaced state.
							ClearStack (layerDefinition.name);
					}

					// check if state is already there
					if (layerStack != null && layerStack.stack.Contains (state)) {
			
							// remove all to old state
							while (layerStack.Top () != state) {
									// For stack [A, B, C] and state A, this pops C and B, and the
									// Pop below removes A too, leaving the stack empty and the
									// layer at A. The current state is not pushed in this case,
									// even with oldLayerToStack.
									layerStack.Pop ();
							}

							// remove last, leads to switch below
							state = layerStack.Pop ();
					} else if (oldLayerToStack) {
							AddToStack (layerDefinition.name, layerDefinition.state);
					}

					var oldState = layerDefinition.state;
					layerDefinition.state = state;

					if (LayerChanged != null) {
							LayerChanged (layerName, oldState, state);
					}

					SetChanged ();
			}
	}

		public string GetLayerState (string layerName)
		{

				if (!layerLookUp.ContainsKey (layerName)) {
						Debug.LogWarning ("Undefined layer " + StringHelper.Quoted (layerName));
						return string.Empty;
				}

				return layerLookUp [layerName].state;
		}

		public bool IsSet (string layerName, string state = "")
		{

				if (!layerLookUp.ContainsKey (layerName)) {
						Debug.LogWarning ("Undefined layer " + StringHelper.Quoted (layerName));
						return false;
				}

				return layerLookUp [layerName].state == state;

		}

		private void AddToStack (string layerName, string state)
		{
				var layerStack = layerStacks.FirstOrDefault (x => x.layer == layerName);

				if (layerStack == null) {
						layerStack = new LayerStack (layerName);
						layerStacks.Add (layerStack);
				}

				layerStack.Push (state);
		}

		private void ClearStack (string layerName)
		{

				var layerStack = layerStacks.FirstOrDefault (x => x.layer == layerName);
				
				if (layerStack != null) {
						layerStack.Clear ();				
				}
		}

		public void SetFromStack (string layerName)
		{
				var layerStack = layerStacks.FirstOrDefault (x => x.layer == layerName);
	
				// With nothing to restore, the layer falls back to the empty state, which also
				// clears the stack.
				if (layerStack == null || layerStack.stack.Count == 0) {
						Set (layerName, string.Empty);
						return;
				}

				// The popped state is applied without pushing; if another copy sits lower in the
				// stack, Set unwinds down to it.
				Set (layerName, layerStack.Pop ());
		}

		public bool HasSomethingOnStack (string layerName)
		{

				var layerStack = layerStacks.FirstOrDefault (x => x.layer == layerName);

				if (layerStack == null || layerStack.stack.Count == 0) {
						return false;
				}

				return true;

		}

		public string TopOfStack (string layerName)
		{
				
				var layerStack = layerStacks.FirstOrDefault (x => x.layer == layerName);

				if (layerStack == null || layerStack.stack.Count == 0) {
						// Returns null rather than empty, because the empty string is a valid
						// stacked state.
						return null;
				}
		
				return layerStack.Top ();

		}

		[System.Serializable]
		public class LayerStack
		{
				public LayerStack (string layer)
				{
						this.layer = layer;
				}

				public string layer;
				public List<string> stack = new List<string> ();

				public string Pop ()
				{
						var top = stack [stack.Count - 1];
						stack.RemoveAt (stack.Count - 1);
						return top;
				}


				public string Top ()
				{
						return stack [stack.Count - 1];
				}

				public void Push (string s)
				{
						stack.Add (s);
				}

	internal void Clear()
	{
			stack.Clear();
	}
	}


	[System.Serializable]
		private class LayerDefinition
		{
		public string name = string.Empty;
			public string state = string.Empty;
			public string buildStartState = string.Empty;
		}
}

}
