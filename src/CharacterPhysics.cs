/*
 * Tracks the character's contact with level colliders, turns jump input into jumps, and reports
 * hard impacts and squashing through delegate fields. Unity collision callbacks and a proximity
 * circle cast write the latest contact into lastCollision and pass it to OnCollisionEnterOrStay,
 * while TryConnectToNewCollider decides whether a contact becomes ConnectedTo. Update reads input
 * every frame and EvaluateInput jumps when connected, or buffers the press when airborne. Squash
 * points gathered by OnCollisionStay2D after a physics step are consumed by the next FixedUpdate,
 * which also compares speeds for impacts and counts falling steps.
 */
using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterPhysics : LevelStateListeningInitializationBehaviour
{
    public Vector2 previousVelocity = Vector2.zero;

    public ForceMode2D jumpForceMode = ForceMode2D.Impulse;
    public float initialJumpForce = 10f;
    public float fallingYVelocityThreshold = -2f;
    public float hardImpactThreshold = 1.2f;

    /// <summary>
    /// Seconds a buffered press stays usable: a press made with no surface in reach still jumps if
    /// contact arrives within this time.
    /// </summary>
    public float jumpBufferWindow = 0.1f;
    private bool jumpInputGiven;
    private bool jumpBuffered;
    private float currentJumpBufferWindow;
    /// <summary>
    /// Consecutive fixed steps of fast falling needed before the Falling state is set;
    /// fallingFrames counts them and resets when the character connects or slows.
    /// </summary>
    private int fallingFrameDelay = 10;
    private int fallingFrames = 0;

    public static int slideWallLayer;
    public static int slideWallLayer1;
    public static int slideWallLayer2;
    public static int normalLayer;
    public static int normalLayer1;
    public static int normalLayer2;
    public static int levelObjectSurfaceLayer;

    public LayerMask circleCastColliderMask;
    public LayerMask levelObjectSurfaceColliderMask;

    private static int stickyLayer;
    private static int barrelLayer;

    public Rigidbody2D RigidBody2D { get; private set; }
    public CircleCollider2D characterCollider { get; private set; }
    public Renderer CharacterRenderer { get; private set; }

    /// <summary>
    /// Reused for every contact; SetLastCollision overwrites only the fields it sets, so
    /// colliderLayer can keep the previous contact's value when its layer lookup finds nothing.
    /// </summary>
    private CollisionInfo lastCollision;

    /// <summary>
    /// ConnectedTo as it was at the end of the previous FixedUpdate, compared with the current one
    /// to see whether a sticky contact has persisted.
    /// </summary>
    private CollisionInfo? lastFixedFrameConnectedTo;

    public CollisionInfo? connectedTo;
    public CollisionInfo? ConnectedTo
    {
        get { return connectedTo; }
        // No equality check here, so SetChanged fires on every assignment, including null to null.
        private set
        {
            connectedTo = value;
            SetChanged();
        }
    }
    public bool noContactJump { get; private set; } = false;

    public Action<CollisionInfo> OnCollisionEnterOrStay;
    public Action<bool> OnCollisionExited;
    public Action OnJump;
    public Action<CollisionInfo, float> OnHardImpact;
    public Action<List<SquashingVec>> OnCharacterSquashing;

    public bool squashing = false;
    public List<SquashingVec> squashingPoints = new List<SquashingVec>(12);

    private List<RaycastResult> raycastHits = new List<RaycastResult>();

    private int lastJumpFrameCount = -1;

    /// <summary>
    /// For a contact on the level-object-surface layer, a ray cast back against the normal for
    /// radius + 0.15 finds the surface underneath and takes its layer instead.
    /// </summary>
    private void SetLastCollision(Vector3 position, Vector3 normal, Rigidbody2D incomingBody, Collider2D incomingCollider, bool checkCollisionLayer = true)
    {
        lastCollision.position = position;
        lastCollision.normal = normal;
        lastCollision.incomingBody = incomingBody;
        lastCollision.incomingCollider = incomingCollider;

        if (checkCollisionLayer)
        {
            if (lastCollision.incomingCollider.gameObject.layer == levelObjectSurfaceLayer)
            {
                if (Physics2D.RaycastNonAlloc(RigidBody2D.position, -lastCollision.normal, hit, characterCollider.radius + 0.15f, levelObjectSurfaceColliderMask) != 0)
                    lastCollision.colliderLayer = hit[0].collider.gameObject.layer;
            }
            else
            {
                lastCollision.colliderLayer = lastCollision.incomingCollider.gameObject.layer;
            }
        }
    }

    /// <summary>
    /// Casts from the body's centre toward the first contact point; on a hit, that ray's normal
    /// replaces the contact normal, and only contacts[0] is used.
    /// </summary>
    private void SetLastCollision(Collision2D collision)
    {
        if (Physics2D.RaycastNonAlloc(RigidBody2D.position, collision.contacts[0].point - RigidBody2D.position, hit, characterCollider.radius + 0.15f, levelObjectSurfaceColliderMask) != 0)
        {
            SetLastCollision(collision.contacts[0].point, hit[0].normal, collision.rigidbody, collision.contacts[0].collider, false);
            if (lastCollision.incomingCollider.gameObject.layer == levelObjectSurfaceLayer)
                lastCollision.colliderLayer = hit[0].collider.gameObject.layer;
            else
                lastCollision.colliderLayer = lastCollision.incomingCollider.gameObject.layer;
        }
        else
        {
            SetLastCollision(collision.contacts[0].point, collision.contacts[0].normal, collision.rigidbody, collision.contacts[0].collider, true);
        }
    }


    /// <summary>
    /// Layer indices are static, so all instances share the values cached by the most recent Awake;
    /// NameToLayer gives -1 for an undefined name.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        stickyLayer = LayerMask.NameToLayer("Sticky");
        slideWallLayer = LayerMask.NameToLayer("SlideWall");
        slideWallLayer1 = LayerMask.NameToLayer("SlideWall+1");
        slideWallLayer2 = LayerMask.NameToLayer("SlideWall+2");
        normalLayer = LayerMask.NameToLayer("Normal");
        normalLayer1 = LayerMask.NameToLayer("Normal+1");
        normalLayer2 = LayerMask.NameToLayer("Normal+2");
        barrelLayer = LayerMask.NameToLayer("Barrel");
        levelObjectSurfaceLayer = LayerMask.NameToLayer("LevelObjectSurface");
    }
    /// <summary>
    /// Components are fetched only after base initialization has finished.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        
        LoadData();
    }
    public void LoadData()
    {
        RigidBody2D = GetComponent<Rigidbody2D>();
        characterCollider = GetComponent<CircleCollider2D>();
        CharacterRenderer = GetComponentInChildren<Renderer>();
    }

    public void ResetConnectedTo()
    {
        ConnectedTo = null;
    }
    /// <summary>
    /// Accepts a contact when nothing is connected, when its layer index is lower than the current
    /// one, or when the same collider now reports a different layer; the last two are refused while
    /// squashing. Example: connected on layer 12, a contact on layer 9 replaces it.
    /// OnCollisionExited(true) is invoked before the swap.
    /// </summary>
    public bool TryConnectToNewCollider(CollisionInfo collision)
    {
        if (ConnectedTo == null || (collision.colliderLayer < ConnectedTo.Value.colliderLayer && !squashing) || (collision.incomingCollider == ConnectedTo.Value.incomingCollider && (collision.colliderLayer != ConnectedTo.Value.colliderLayer && !squashing)))
        {
            OnCollisionExited(true);
            ConnectedTo = collision;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Zeroing previousVelocity stops the first step after a reset from reading the old speed as a
    /// sudden stop.
    /// </summary>
    public override void OnLevelReset()
    {
        squashingPoints.Clear();
        OnCollisionExited?.Invoke(true);
        base.OnLevelReset();
        previousVelocity = Vector2.zero;
    }
    /// <summary>
    /// The buffer timer advances only while a press is buffered and the level is Playing.
    /// </summary>
    private void Update()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            jumpInputGiven = JumpPressed();
            if (jumpBuffered)
            {
                currentJumpBufferWindow += Time.deltaTime;
            }
            EvaluateInput();
        }
    }

    /// <summary>
    /// The J key counts directly; a new touch or left click counts only when the EventSystem
    /// raycast hits no UI element, so taps on UI do not jump.
    /// </summary>
    bool JumpPressed()
    {
        if(Input.GetKeyDown(KeyCode.J))
        {
            return true;
        }
        else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
        {
            EventSystem eventSystem = EventSystem.current;
            PointerEventData pointerEventData = new PointerEventData(eventSystem);
            pointerEventData.position = Input.GetMouseButtonDown(0) ? Input.mousePosition.XY() : Input.touches[0].position;
            raycastHits.Clear();
            EventSystem.current.RaycastAll(pointerEventData, raycastHits);
            return raycastHits.Count == 0;
        }
        return false;
    }

    public static Vector2 jumpVector = Vector2.zero;

    /// <summary>
    /// When connected, a buffered press is consumed either way but jumps only if its age is within
    /// the window: with window 0.1, a press 0.08 s old jumps and one 0.15 s old is dropped. When
    /// airborne, a fresh press jumps off a nearby surface or starts a new buffer at zero.
    /// </summary>
    public void EvaluateInput()
    {
        if (ConnectedTo != null)
        {
            if (jumpBuffered)
            {
                jumpBuffered = false;
                if (currentJumpBufferWindow <= jumpBufferWindow)
                {
                    noContactJump = false;
                    Jump();
                }
            }
            else if (jumpInputGiven)
            {
                noContactJump = false;
                Jump();
            }
        }
        else if (jumpInputGiven)
        {
            if (FindValidJumpPoint())
            {
                noContactJump = true;
                Jump();
            }
            else
            {
                jumpBuffered = true;
                currentJumpBufferWindow = 0;
            }
        }
    }

    /// <summary>
    /// Zero-distance circle casts act as overlap tests with radii growing by 0.01 per try, e.g.
    /// radius 0.5 tries 0.51 through 0.60. The first hit becomes lastCollision and is reported at
    /// once.
    /// </summary>
    bool FindValidJumpPoint()
    {
        var pointFound = false;
        for (int i = 0; i < 10; i++)
        {
            //radius + i amount;
            var result = Physics2D.CircleCast(transform.position, characterCollider.radius + (i + 1) * 0.01f, Vector2.zero, 0, circleCastColliderMask);
            if (result.collider != null)
            {
                pointFound = true;
                SetLastCollision(result.point, result.normal, result.rigidbody, result.collider);
                OnCollisionEnterOrStay(lastCollision);
                break;
            }
        }

        return pointFound;
    }
    private void FixedUpdate()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            // A connected collider whose GameObject is no longer active in the hierarchy is
            // treated as exited.
            if (ConnectedTo != null && !ConnectedTo.Value.incomingCollider.gameObject.activeInHierarchy)
            {
                OnCollisionExited(true);
            }

            // Squashing needs at least two contacts in the step and a total squash distance above
            // 0.02. Example: two contacts of depth 0.006 give 0.012 each, 0.024 in total, so
            // squashing starts; otherwise an active squash ends with a null callback.
            if (squashingPoints.Count > 1)
            {
                float sum = squashingPoints.Sum(x => x.squashDistance);
                if (sum > 0.02f)
                {
                    squashing = true;
                    OnCharacterSquashing(squashingPoints);
                }
                else if (squashing)
                {
                    squashing = false;
                    OnCharacterSquashing(null);
                }
            }
            else if(squashing)
            {
                squashing = false;
                OnCharacterSquashing(null);
            }
            // Points are cleared so each step judges only the contacts from the latest physics
            // step.
            squashingPoints.Clear();

            if (!squashing)
            {
                // Drop in speed since the last step: from 8 to 6.5 gives 1.5, above the 1.2
                // default, so a hard impact is reported. It is skipped while resting on the same
                // sticky collider as the previous step.
                float deltaSpeed = previousVelocity.magnitude - RigidBody2D.velocity.magnitude;
                bool sticky = ConnectedTo != null && lastFixedFrameConnectedTo != null && ConnectedTo.Value.colliderLayer == stickyLayer && lastFixedFrameConnectedTo.Value.incomingCollider == ConnectedTo.Value.incomingCollider;
                if (deltaSpeed > hardImpactThreshold && !squashing && !sticky && OnHardImpact != null)
                    OnHardImpact(lastCollision, deltaSpeed);
            }
            previousVelocity = RigidBody2D.velocity;
            // ConnectedTo being null and the vertical speed being below the threshold must both
            // hold on consecutive steps for the counter to reach the delay.
            if (ConnectedTo == null && previousVelocity.y < fallingYVelocityThreshold)
            {
                if (fallingFrames < fallingFrameDelay)
                {
                    fallingFrames++;
                }
                else
                {
                    CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Falling;
                }
            }
            else
            {
                fallingFrames = 0;
            }
            lastFixedFrameConnectedTo = ConnectedTo;
        }
    }

    /// <summary>
    /// A new contact is handled exactly like a continuing one.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        OnCollisionStay2D(coll);
    }
    /// <summary>
    /// One-element buffer shared by both SetLastCollision overloads, so only the nearest ray hit is
    /// kept.
    /// </summary>
    RaycastHit2D[] hit = new RaycastHit2D[1];

    private void OnCollisionStay2D(Collision2D coll)
    {
        //Double jump prevent
        if (levelStateManager.State == LevelStateManager.LevelState.Playing && coll.enabled && !(levelObjectSurfaceColliderMask.value == (levelObjectSurfaceColliderMask.value | (1 << coll.gameObject.layer)) && Time.frameCount <= (lastJumpFrameCount + 1)))
        {
            if (OnCharacterSquashing != null)
            {
                // Depth is the radius minus the contact's local distance from the centre: radius
                // 0.5 with contact at 0.49 gives 0.01, so the points straddle it by 0.01 each way
                // and the squash distance is 0.02.
                float penetrationDepth = characterCollider.radius - transform.InverseTransformPoint(coll.contacts[0].point).magnitude;
                //Squashing check
                Vector2 pointA = coll.contacts[0].point - coll.contacts[0].normal * (penetrationDepth);
                Vector2 pointB = coll.contacts[0].point + coll.contacts[0].normal * (penetrationDepth);
                squashingPoints.Add(new SquashingVec(pointA, pointB, coll.contacts[0].normal, penetrationDepth * 2f));
            }
            // While connected to a barrel-layer collider, contacts still add squash points but do
            // not update lastCollision or raise the callback.
            if (ConnectedTo == null || ConnectedTo.Value.colliderLayer != barrelLayer)
            {
                SetLastCollision(coll);
                OnCollisionEnterOrStay(lastCollision);
            }
        }
    }
    private void OnCollisionExit2D(Collision2D coll)
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            // Only leaving the connected collider signals an exit, passing false where the other
            // exit paths pass true.
            if (ConnectedTo != null && ConnectedTo.Value.incomingCollider == coll.collider)
            {
                OnCollisionExited(false);
            }
        }
    }

    /// <summary>
    /// While squashing nothing happens and the buffered and input flags stay set. The recorded
    /// frame count feeds the contact filter in OnCollisionStay2D.
    /// </summary>
    private void Jump()
    {
        if (!squashing)
        {
            jumpBuffered = false;
            jumpInputGiven = false;

            lastJumpFrameCount = Time.frameCount;
            OnJump?.Invoke();
            CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Jumped;
        }
    }
}
/// <summary>
/// Two points on either side of a contact along its normal, with the combined penetration depth as
/// squashDistance.
/// </summary>
public struct SquashingVec
{
    public Vector2 collCollisionPoint;
    public Vector2 otherCollisionPoint;
    public Vector2 collisionNormal;
    public float squashDistance;

    public SquashingVec(Vector2 collCollisionPoint, Vector2 otherCollisionPoint, Vector2 collisionNormal, float squashDistance)
    {
        this.collCollisionPoint = collCollisionPoint;
        this.otherCollisionPoint = otherCollisionPoint;
        this.collisionNormal = collisionNormal;
        this.squashDistance = squashDistance;
    }
}
