/*
 * A serializable pairing of a layer name with a state name.
 */
using System;

namespace TordeRel
{

	[Serializable]
	public class LayerState
	{

        public LayerState(string layer, string state)
        {
            this.layer = layer;
            this.state = state;
        }

		public string layer;
		public string state;

	}

}
