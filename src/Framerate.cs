/*
 * Sets the application's target frame rate once at start, from an inspector choice of 30 or 60
 * frames per second.
 */
using TordeRel;
using UnityEngine;

public class Framerate : MonoBehaviour
{
    public enum Fr
    {
        _30 = 0,
        _60 = 1,
        
    }

    public Fr framerate = Fr._60;

    void Start()
    {
        switch (framerate)
        {
            case Fr._30:
                Application.targetFrameRate = 30;
                break;
            case Fr._60:
                Application.targetFrameRate = 60;
                break;
        }
    }
}
