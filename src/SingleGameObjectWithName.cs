/*
 * On Awake, destroys its own GameObject at once if another object carrying this component has the
 * same name.
 */
using System.Linq;
using UnityEngine;

public class SingleGameObjectWithName : MonoBehaviour
{

    void Awake()
    {
        var others = FindObjectsOfType<SingleGameObjectWithName>();
        var exists = others.Any(s => s != this && s.gameObject.name == gameObject.name);

        if (exists)
        {
            DestroyImmediate(gameObject);
        }
    }
}
