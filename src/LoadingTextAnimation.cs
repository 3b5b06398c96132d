/*
 * Redraws a "Loading" label every 0.3 seconds from a self-restarting coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class LoadingTextAnimation : MonoBehaviour {

    Text text;
    int pts = 0;

    // Use this for initialization
    void Start () {
        text = GetComponent<Text>();
        StartCoroutine(Anim());
    }

    IEnumerator Anim()
    {
        yield return new WaitForSeconds(0.3f);
        text.text = "Loading\n";
        // pts values 0, 1 and 2 give one, two and three dots, padded with spaces to three slots.
        for (int i = 0;i < 3; i++)
            if (i < pts + 1)
                text.text += ".";
            else
                text.text += " ";
        pts = (pts + 1) % 3;
        if (gameObject.activeSelf) StartCoroutine(Anim());
    }
}
