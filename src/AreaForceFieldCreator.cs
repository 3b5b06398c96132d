/*
 * Builds a band of trigger quads along a Game.Path and pushes the character along it. AwakeEx
 * waits for CharacterPhysics, then GenerateForceAreas makes one PolygonCollider2D quad per
 * consecutive node pair under a fresh "ForceFieldsCreated" child. Each quad carries an
 * AreaForceFieldTrigger wired back to this creator, and NotifyCollision adds that quad's direction
 * to forceDir and count while the character overlaps it. FixedUpdate applies the averaged
 * direction times magnitude to the character's rigidbody and then clears both fields for the next
 * step.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using System.Collections.Generic;

[RequireComponent(typeof(Game.Path))]
[SerializeWithLevel]
[ExecuteInEditMode]
public class AreaForceFieldCreator : InitializationBehaviour
{
    private Game.Path path;

    [SerializeFieldWithLevel(0)]
    public float fieldWidth = 0.5f;
    [SerializeFieldWithLevel(1)]
    public float magnitude = 5.0f;
    [SerializeFieldWithLevel(2)]
    public float normalOffset = 0;
    private CharacterPhysics characterPhysics;

    private Vector2 forceDir = Vector2.zero;
    private int count = 0;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitForServiceAlive<CharacterPhysics>();
        // characterPhysics must be resolved here because FixedUpdate uses its RigidBody2D without
        // a null check.
        yield return WaitAll(base.AwakeEx(), GetService(ref characterPhysics));
        path = GetComponent<Game.Path>();

        GenerateForceAreas();
    }

    private void GenerateForceAreas()
    {
        // Deletes quads from an earlier run first, so regenerating (this also runs in edit mode)
        // never leaves duplicates; DestroyImmediate is used because Destroy is not allowed outside
        // play mode.
        Transform forceFieldCreatedRoot = transform.FindChild("ForceFieldsCreated");
        if (forceFieldCreatedRoot != null)
            DestroyImmediate(forceFieldCreatedRoot.gameObject);

        forceFieldCreatedRoot = new GameObject("ForceFieldsCreated").transform;

        forceFieldCreatedRoot.transform.parent = transform;
        
        int areaForceFieldLayer = LayerMask.NameToLayer("AreaForceField");

        // With fewer than two nodes the loop body never runs and no quads are made.
        for (int i = 0; i < path.nodes.Count - 1; i++) // we need to generate n-1 boxes. the nth node will contian the last box of the path
        {
            GameObject newObj = new GameObject();
            newObj.layer = areaForceFieldLayer;

            newObj.transform.parent = forceFieldCreatedRoot;

            PolygonCollider2D polygonCollider2D = newObj.AddComponent<PolygonCollider2D>();
            polygonCollider2D.isTrigger = true;
            newObj.AddComponent<AreaForceFieldTrigger>().RegisterCreator(this);

            Vector2 diff = path.GetPathPointWorldPosition(path.nodes[i + 1].localPosition) - path.GetPathPointWorldPosition(path.nodes[i].localPosition);
            newObj.transform.position = path.GetPathPointWorldPosition(path.nodes[i].localPosition);
            // The up axis is diff turned 90° counterclockwise, which makes transform.right point
            // along the segment: diff (1,0) gives up (0,1) and right (1,0).
            newObj.transform.rotation = Quaternion.LookRotation(Vector3.forward, Quaternion.Euler(0, 0, 90) * diff);

            // calculate each point in local space
            Vector2 point1 = Quaternion.Inverse(newObj.transform.rotation) * (path.GetNormalOfPathPosition(path.nodes[i].distanceFromStart) * -(fieldWidth / 2 + normalOffset));
            Vector2 point2 = Quaternion.Inverse(newObj.transform.rotation) * (diff + path.GetNormalOfPathPosition(path.nodes[i + 1].distanceFromStart) * -(fieldWidth / 2 + normalOffset));
            Vector2 point3 = Quaternion.Inverse(newObj.transform.rotation) * (diff + path.GetNormalOfPathPosition(path.nodes[i + 1].distanceFromStart) * ( fieldWidth / 2 - normalOffset));
            Vector2 point4 = Quaternion.Inverse(newObj.transform.rotation) * (path.GetNormalOfPathPosition(path.nodes[i].distanceFromStart) * ( fieldWidth / 2 - normalOffset));

            polygonCollider2D.points = new Vector2[] { point1, point2, point3, point4 };
        }
    }
    
    void FixedUpdate()
    {
        // count 0 would divide by zero, and opposite directions that cancel to zero leave nothing
        // to apply.
        if (count == 0 || forceDir == Vector2.zero)
            return;

        // Averaging keeps overlapping quads from stacking force: directions (1,0) and (0,1) give
        // (0.5,0.5)·5 = (2.5,2.5).
        characterPhysics.RigidBody2D.AddForce((forceDir / count) * magnitude);

        forceDir = Vector2.zero;
        count = 0;
    }

    internal void NotifyCollision(Vector2 forward)
    {
        // Each report is normalized, so every overlapping quad weighs the same.
        forceDir += forward.normalized;
        count++;
    }
}
