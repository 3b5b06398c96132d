/*
 * Draws an FPS label with IMGUI at a chosen screen corner or edge. The component starts disabled
 * and is shown through the cheat GUI toggle, which keeps isVisible and enabled in step. The label
 * rect and text alignment are rebuilt only when position differs from oldPos, and the FPS value is
 * resampled at most once per updateInterval seconds.
 */
using UnityEngine;
using TordeRel;
using TordeRel.CheatGui;

public class DisplayFPS : SingletonMonoBehaviour<DisplayFPS>
{
    [CheatGuiDisplayable]
    public bool isVisible { get; private set; }

    public Position position = Position.LeftTop;
    public Color color = new Color(1, 1, 1);
    public float lastFPS
    {
        get; private set;
    }

    public bool smoothed = true;
    public float updateInterval = 0.2f;
    private GUIStyle _textStyle = new GUIStyle();

    [System.Serializable]
    public enum Position
    {
        Disabled,
        LeftTop,
        RightTop,
        CenterTop,
        LeftBottom,
        RightBottom,
        CenterBottom
    }

    private float dt;
    /// <summary>
    /// Margin in pixels from the screen edge.
    /// </summary>
    private float o = 2;
    protected float _lastUpdateTime;
    private Rect rec;
    private float h;
    private float w;
    /// <summary>
    /// Defaults to Disabled, the first enum value, so the first non-Disabled position always
    /// triggers a layout.
    /// </summary>
    private Position oldPos;

    protected override void Awake()
    {
        base.Awake();
        _textStyle.normal.textColor = color;
        // Font size is 2% of screen height: 1080 pixels gives 21.
        _textStyle.fontSize = (int)((float)Screen.height * 0.02f);
        this.enabled = false;
    }

    private void OnGUI()
    {
        h = Screen.height * 0.02f;
        // The label spans the full screen width, and the alignment decides where the text sits;
        // the centre rects therefore start at x 0.
        w = Screen.width;
        if (oldPos != position)
        {
            switch (position)
            {
                case Position.Disabled:
                    // Returns before oldPos is updated, so nothing is drawn while position stays
                    // Disabled.
                    return;
                case Position.LeftTop:
                    _textStyle.alignment = TextAnchor.UpperLeft;
                    rec = new Rect(o, o, w, h);
                    break;
                case Position.LeftBottom:
                    _textStyle.alignment = TextAnchor.LowerLeft;
                    rec = new Rect(o, Screen.height - o - h, w, h);
                    break;
                case Position.CenterBottom:
                    _textStyle.alignment = TextAnchor.LowerCenter;
                    rec = new Rect(Screen.width / 2 - w / 2, Screen.height - o - h, w, h);
                    break;
                case Position.RightTop:
                    _textStyle.alignment = TextAnchor.UpperRight;
                    rec = new Rect(Screen.width - o - w, o, w, h);
                    break;
                case Position.CenterTop:
                    _textStyle.alignment = TextAnchor.UpperCenter;
                    rec = new Rect(Screen.width / 2 - w / 2, o, w, h);
                    break;
                case Position.RightBottom:
                    _textStyle.alignment = TextAnchor.LowerRight;
                    rec = new Rect(Screen.width - o - w, Screen.height - o - h, w, h);
                    break;
                default:
                    return;
            }

            oldPos = position;
        }

        // An interval of 0 or below resamples on every OnGUI call.
        if ((updateInterval <= 0f) || (Time.time - _lastUpdateTime) > updateInterval)
        {
            _UpdateFPS();
            _lastUpdateTime = Time.time;
        }

        // The FPS value is truncated to an integer for display.
        GUI.Label(rec, ((int)lastFPS).ToString() + " FPS", _textStyle);
    }

    private void _UpdateFPS()
    {
        if (smoothed)
            dt = Time.smoothDeltaTime;
        else
            dt = Time.deltaTime;

        // A zero delta keeps the previous value and avoids dividing by zero.
        if (dt > 0f)
            lastFPS = 1f / dt;
    }

    [CheatGuiInvokable]
    private void ToggleVisibility()
    {
        isVisible = !isVisible;
        this.enabled = isVisible;
    }
}
