/*
 * Draws a blue outline in the Scene view around every LevelRect, found fresh on each gizmo pass.
 * It walks the top corners left to right and the bottom corners right to left, then trims inward
 * corners until none remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class EditorLevelRectBounds : MonoBehaviour {
    
    /// <summary>
    /// Takes the sign of the 2D cross product of A→B and A→pt, so the result is true when pt lies
    /// left of the directed line. Unity's Mathf.Sign returns 1 for zero, so collinear points also
    /// count as outside and are kept.
    /// </summary>
    private bool isPointOutside (Vector2 A, Vector2 B, Vector2 pt) {
        return Mathf.Sign ((B.x - A.x) * (pt.y - A.y) - (B.y - A.y) * (pt.x - A.x)) > 0;
    }

    private void OnDrawGizmos () {
        List<Vector2> points = new List<Vector2> ();
        List<Vector2> points2 = new List<Vector2> ();

        // Rects are ordered by world left edge, and ties go to the higher bottom edge first.
        List<LevelRect> levelRects = FindObjectsOfType<LevelRect> ().OrderBy (x => x.transform.position.x + x.Rect.x).ThenByDescending (x => x.transform.position.y + x.Rect.y).ToList ();

        if (levelRects == null || levelRects.Count == 0) {
            return;
        }

        for (int i = 0; i < levelRects.Count; i++) {
            points.Add (levelRects[i].transform.position.XY () + new Vector2 (levelRects[i].Rect.x, levelRects[i].Rect.y + levelRects[i].Rect.height));
            points.Add (levelRects[i].transform.position.XY () + new Vector2 (levelRects[i].Rect.x + levelRects[i].Rect.width, levelRects[i].Rect.y + levelRects[i].Rect.height));
        }
        points = points.OrderBy (x => x.x).ToList ();

        for (int i = levelRects.Count - 1; i >= 0; i--) {
            points2.Add (levelRects[i].transform.position.XY () + new Vector2 (levelRects[i].Rect.x + levelRects[i].Rect.width, levelRects[i].Rect.y));
            points2.Add (levelRects[i].transform.position.XY () + new Vector2 (levelRects[i].Rect.x, levelRects[i].Rect.y));
        }
        // Top corners run left to right and bottom corners right to left, so appending them gives
        // one closed loop. Distinct then drops corners that touching rects share.
        points2 = points2.OrderByDescending (x => x.x).ToList ();

        points.AddRange (points2);
        points = points.Distinct ().ToList ();

        bool isRemovingPoints = true;
        // Each pass keeps a point only if it lies outside the line from the last kept point to the
        // next original point. A rejected point sets the flag, so passes repeat until one removes
        // nothing.
        while (isRemovingPoints) {
            isRemovingPoints = false;
            points2.Clear ();

            // The loop runs i up to Count, and the modulo wraps back to index 0, so the first
            // point is tested last, against its wrapped neighbours.
            for (int i = 1; i <= points.Count; ++i) {
                if (points2.Count == 0) {
                    if (isPointOutside (points[i - 1], points[(i + 1) % points.Count], points[i % points.Count])) {
                        points2.Add (points[i % points.Count]);
                    } else {
                        isRemovingPoints = true;
                    }
                } else {
                    if (isPointOutside (points2[points2.Count - 1], points[(i + 1) % points.Count], points[i % points.Count])) {
                        points2.Add (points[i % points.Count]);
                    } else {
                        isRemovingPoints = true;
                    }
                }
            }

            points.Clear ();
            points.AddRange (points2);
        }

        Gizmos.color = Color.blue;
        for (int i = 0; i < points.Count; ++i) {
            // The modulo joins the last point back to the first, which closes the outline.
            Gizmos.DrawLine (points[i], points[(i + 1) % points.Count]);
        }
    }
}
