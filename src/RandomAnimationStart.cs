using UnityEngine;

[RequireComponent(typeof(Animator))]
public class RandomAnimationStart : MonoBehaviour {

	[Tooltip("Index of the layer of the default state")]
	public int _layerIndex;

	// Use this for initialization
	void Start () {	
		Animator anim = GetComponent<Animator>();
		
		// Reads whatever state the layer starts in, so the default state must already be active in
		// Start.
		AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo( _layerIndex );

		// start at random position in the clip
		anim.Play(info.fullPathHash, -1, Random.Range(0.0f,1.0f));
		
		// randomize run speed
		anim.speed *= Random.Range(0.5f,1.5f);
	}
}
