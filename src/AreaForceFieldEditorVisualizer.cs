/*
 * Deactivates its own GameObject on Awake, hiding it at play time.
 */
using UnityEngine;

public class AreaForceFieldEditorVisualizer : MonoBehaviour
{
	void Awake () 
    {
        gameObject.SetActive(false);
    }
}
