/*
 * Drives the runner's player character. Each frame, Update runs NormalUpdate for jump input, flap
 * gliding, the jump brake and spin, then counts down its timers before calling the base update.
 * Collision, CollisionStay and CollisionExit get a tag, a body part and a collider, and switch on
 * the tag to walk, swim, bounce, slip, bump the head, lose coins or die through Crash. The input
 * path and the contact path share state: jumpsCounter, groundedTimer, lastJumpTry, jumpCooldown
 * and the walk, swim and flap flags. Because of that, a jump pressed a little before landing, or
 * just after leaving a ledge, still fires. Crash tries invincibility, then the attic stage, then a
 * shield, before it kills the player and starts OpenGameOverPanels. Awake does the one-time
 * lookups, and Init resets the run state each time a run starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

//=================================================================================================================
// * Class: PlayerControl_Default extends PlayerControl
// Controls the behaviour of the player including Controller Input, Collider Calculation, Visual Animations,
//===========================================================================
public class PlayerControl_Default : PlayerControl {
    public Transform HandTransform;

    // Constants
    const float rotationRestoreSpeed = 2.0f; // Used in NormalUpdate
    const float maxElasticTargetY = 81.25f / 10;
    /// <summary>
    /// Seconds that groundedTimer is set to when the feet touch a scaffold-like obstacle, so a jump
    /// pressed up to 0.15 s after leaving it still counts as grounded. SetCrashPosition also uses
    /// this value as an x offset from the ray hit.
    /// </summary>
    private const float groundTime = 0.15f;


    // Components
    private PlayerCollisionResponder collisionResponder;
    /// <summary>
    /// Looked up by name once in Awake and set active again in Cleanup.
    /// </summary>
    private GameObject playerPivot;
    /// <summary>
    /// Prefab loaded once in Awake; DoubleJump spawns a copy only while the animator is in an
    /// airborne state.
    /// </summary>
    private GameObject jumpFx;
    /// <summary>
    /// Prefab that CreateWalkSounds spawns once per step, parented to the object being walked on.
    /// </summary>
    private GameObject cloudFx;
    /// <summary>
    /// Child that is rotated for the visual spin and tilt; Init sets fixedAngle on the rigidbody,
    /// so these rotations do not affect physics.
    /// </summary>
    private Transform playerRigPivot;
    /// <summary>
    /// Created on the first Init only and kept across restarts, because Init tests for an existing
    /// instance first.
    /// </summary>
    private GameObject invincibleEffect;

    // State flags
    [NonSerialized]
    public bool canjump;
    /// <summary>
    /// Set when the player slides off the stage end; it keeps NormalUpdate running even though
    /// isSliding is true, and is cleared once the slide ends.
    /// </summary>
    private bool slipFromStage;
    /// <summary>
    /// Set by Slip. While true, and slipFromStage is false, NormalUpdate skips all input;
    /// Swim(true) and crowd contact in CollisionStay clear it.
    /// </summary>
    private bool isSliding;
    /// <summary>
    /// True while jump is held during a descent; gravity is halved and the fall speed is capped at
    /// FlyingDescendSpeed.
    /// </summary>
    private bool flap;
    private bool swim;
    /// <summary>
    /// Kept in step with the animator's BoolWalk. It gates step sounds and faster straightening,
    /// and Update clears it whenever the feet lose contact.
    /// </summary>
    private bool boolWalk;
    /// <summary>
    /// Picks burger step clips instead of stage step clips in CreateWalkSounds; set on each feet
    /// contact with a walkable obstacle.
    /// </summary>
    private bool burgerWalk;

    // Used variables
    [SerializeField]
    private int jumpsCounter;
    /// <summary>
    /// Captured in Init right after gravity is set to 2.5. Flap halves it and later restores it,
    /// and FallDown uses half of it.
    /// </summary>
    private float origGravityScale;
    /// <summary>
    /// Earliest Time.time at which the next step sound may play.
    /// </summary>
    private float timeStep;
    /// <summary>
    /// Height above the camera centre beyond which Jump no longer adds upward velocity.
    /// </summary>
    private float maximumHeight;
    /// <summary>
    /// Distance in metres at which the next crowd cheer plays; each cheer pushes it further ahead.
    /// </summary>
    private float cheerSound = 50.0f;
    /// <summary>
    /// Counts down every frame in Update. BumpHead only reacts while it is below zero, and then
    /// sets it to 0.4.
    /// </summary>
    private float bumpCooldown = -1;

    /// <summary>
    /// Last step clip played, so the next step can alternate to the other clip of the pair.
    /// </summary>
    private SoundClip walkSound;


    //starting settings
    [SerializeField]
    private int MaxJumps = 1;
    [SerializeField]
    private float InvincibilityTime = 40.0f;
    //ball physic impulse
    [Range(0, 30)]
    [SerializeField]
    private float JumpPower = 13f;
    /// <summary>
    /// Divisor applied to the whole velocity vector when jump is released while rising; at 2, a
    /// velocity of (6, 10) becomes (3, 5).
    /// </summary>
    [SerializeField] [Range(1f, 10f)] private float JumpBrakePower = 2f;
    /// <summary>
    /// Largest downward speed allowed while flapping; at 1, a fall of -4 is clamped to -1.
    /// </summary>
    [Range(0, 10)] [SerializeField] private float FlyingDescendSpeed = 1.0f;
    /// <summary>
    /// While true, RandomRotation spins the rig at rotationSpeed; flapping, releasing jump, or
    /// starting a double jump turns it off.
    /// </summary>
    private bool doRotate;
    private float rotationSpeed; // Set in SetRandomRotationSpeed only used when doRotate = true

    /// <summary>
    /// While above zero, NormalUpdate ignores jump input. It counts down to exactly 0, and is set
    /// to 1.75 by the attic bounce and to 2 by an attic crash.
    /// </summary>
    [NonSerialized]
    public float jumpCooldown;
    /// <summary>
    /// Tag of the fatal obstacle, or "gave up" for a manual abort; OpenGameOverPanels reads it to
    /// decide on revive and waiting.
    /// </summary>
    [NonSerialized]
    private string causeOfDeath;
    /// <summary>
    /// Buffer window for a press that found no jumps left. Example: press at t = 10.00, land on a
    /// scaffold at 10.15; 10.00 &gt; 10.15 - 0.23 = 9.92, so FirstJump fires on landing.
    /// </summary>
    [SerializeField] private float scaffoldJumpTollerance = 0.23f;
    /// <summary>
    /// Same buffer for crowd tiles; a press 0.25 s before touching the crowd still jumps, because
    /// 0.25 &lt; 0.3.
    /// </summary>
    [SerializeField] private float crowdJumpTollerance = 0.3f;
    private float lastJumpTry; // LJT is set to -1 after a successful jump; time field starts at 0 at first frame. JumpPressed can be false for ~0.048 seconds, showing LJT > 0 enables early input reaction.
    /// <summary>
    /// -1 means no elastic bounce is pending. ElasticEffect sets a value between 3.5 and 5, and
    /// Jump resets it to -1.
    /// </summary>
    public float elasticTargetY = -1;
    /// <summary>
    /// Falling speed at the moment of crowd contact; it adds a fifth of itself to the bounce-back
    /// velocity.
    /// </summary>
    private float elasticImpact;
    /// <summary>
    /// Grace time during which a first jump is allowed without feet contact. It is set to 0.15 on
    /// scaffolds, 0.3 on piano keys and 1 in the crowd, and counts down in Update.
    /// </summary>
    [NonSerialized] public float groundedTimer;

    /// <summary>
    /// Degrees per frame that GPRotate applies to the rig pivot.
    /// </summary>
    [NonSerialized] public float currentRotSpeed = 0f;


    protected override void FixedUpdate() {
        base.FixedUpdate();
    }

    /// <summary>
    /// NormalUpdate runs first, so it sees jumpCooldown and groundedTimer before this frame's
    /// countdown.
    /// </summary>
    protected override void Update() {
        NormalUpdate();

        // Ramps forceSpeedX back up to 50 at 25 per second; from the 0 that Init sets, it takes 2
        // seconds.
        if (forceSpeedX < 50f) {
            forceSpeedX = Mathf.Min(forceSpeedX + Time.deltaTime * 25f, 50f);
        }

        // Falling behind the left edge of the camera grants invincibility instead of death; once
        // invincible, it is not granted again.
        if (!playerDead && !isInvincible) {
            if (transform.position.x < ScreenInfo.cameraLeft) {
                SetInvincible();
            }
        }

        // Losing feet contact ends walking, so walk animations and step sounds stop in the air.
        if (!feetCollision && boolWalk) //is jumping
        {
            Walk(false);
        }

        // Can end slightly below zero; every reader tests for > 0.
        if (groundedTimer > 0) {
            groundedTimer -= Time.deltaTime;
        }

        // Not clamped, so it keeps going more negative between bumps; BumpHead only checks < 0.
        bumpCooldown -= Time.deltaTime;
        base.Update();
    }
    /// <summary>
    /// Handles input and per-frame effects only for a living player who is either not sliding or
    /// sliding off the stage edge.
    /// </summary>
    private void NormalUpdate() {
        if (!playerDead && !isSliding || (!playerDead && slipFromStage)) {
            // Exact comparison works because the countdown below clamps the cooldown to exactly 0.
            if (jumpCooldown == 0f) {
                //jumping animations
                if (!isSliding) {
                    slipFromStage = false;
                }

                // A paused game (timeScale 0) ignores jump presses.
                if (InputController.JumpButtonDown(false) && Time.timeScale != 0) {
                    //Jump Logic, counter is reset whenever the player touches ground/swims etc./Physics Logic is in the playerCollisionResponder
                    if (jumpsCounter < MaxJumps) {
                        if (jumpsCounter == 0)
                        {
                            if (MaxJumps == 1) { // Make sure the player can't trigger the doublejump FX and animation with only 1 jump
                                //Player has not been jumping
                                if (feetCollision || groundedTimer > 0) {
                                    FirstJump();
                                }
                            }
                            else {
                                //Player has not been jumping
                                if (feetCollision || groundedTimer > 0) {
                                    FirstJump();
                                }
                                else {
                                    //jumped while in swim state
                                    FirstJump();
                                    jumpsCounter++;
                                }
                            }
                        }
                        else {
                            //Already in Jump Mode, but not too many jumps done yet
                            DoubleJump();
                        }
                    }
                    else {
                        // No jumps left: remember when jump was pressed so a landing within the
                        // tolerance window can replay it.
                        lastJumpTry = Time.time;
                    }
                }

                //Flappy controls
                if (!flap && GetVelocity().y < 0 && InputController.JumpButton(true)) {
                    animator.SetBool("BoolFlap", true);
                    flap = true;
                    doRotate = false;
                    SetGravityScale(origGravityScale * 0.5f);
                }
                else if (GetVelocity().y >= 0 || InputController.JumpButtonUp(true)) {
                    animator.SetBool("BoolFlap", false);
                    SetGravityScale(origGravityScale);
                    flap = false;
                }
                else if (flap) {
                    // During a flap, the tilt eases back to 0 and the fall speed is clamped to
                    // FlyingDescendSpeed.
                    float angle = Mathf.LerpAngle(playerRigPivot.localEulerAngles.z, 0, rotationRestoreSpeed * Time.deltaTime);
                    playerRigPivot.localEulerAngles = new Vector3(playerRigPivot.localEulerAngles.x,
                        playerRigPivot.localEulerAngles.y, angle);

                    SetVelocityY(Mathf.Max(GetVelocity().y, -FlyingDescendSpeed));
                }

                //brake when trying to go up
                if (jumpsCounter > 0 && (GetVelocity().y > 0 && InputController.JumpButtonUp(false)) && Time.timeScale != 0) {
                    SetVelocity(GetVelocity() / JumpBrakePower);
                }

                if (InputController.JumpButtonUp(true)) {
                    doRotate = false;
                }

                //Decelerate rotation towards 0, incase player walks or somehow stops rotating
                if (boolWalk) {
                    // Walking straightens the rig at strength 4, twice the airborne restore speed.
                    SetRotationStraight(4.0f);
                }
            }

            // In gamepad mode, stick-driven rotation replaces RandomRotation, which returns early
            // in that mode.
            if (InputController.useGamepad) {
                GPRotate();
            }

            // Example: at 50.3 m a cheer plays, and the next one is set to 50.3 plus a random
            // integer from 40 to 59.
            if (sController.GetMetersF() > cheerSound) {
                cheerSound = sController.GetMetersF() + Random.Range(40, 60);
                GameController.Instance.AudioController.PlayVocal(VocalClip.Cheer);
            }

            // Clamping to exactly 0 re-enables the jump block above on a later frame.
            if (jumpCooldown > 0)
            {
                jumpCooldown -= Time.deltaTime;
                if (jumpCooldown < 0)
                {
                    jumpCooldown = 0;
                }
            }

            CheckStopableSounds();

            RandomRotation();
        }
    }

    /// <summary>
    /// Eases the rig's z angle toward 0 or 360, whichever is nearer, because localEulerAngles
    /// reports 0 to 360. A tilt of 350 returns through 360 rather than swinging back through 180.
    /// The x and y angles are zeroed, and the angle snaps to exactly 0 once its read-back value is
    /// under 0.1.
    /// </summary>
    void SetRotationStraight(float strength) {
        if (playerRigPivot.localEulerAngles.z != 0) {
            float targetAngle = playerRigPivot.localEulerAngles.z > 180 ? 360 : 0;
            playerRigPivot.localEulerAngles = new Vector3(
            0,
            0,
            Mathf.Lerp(playerRigPivot.localEulerAngles.z, targetAngle, strength * Time.deltaTime));

            if (Mathf.Abs((playerRigPivot.localEulerAngles.z % 360)) < 0.1f) {
                playerRigPivot.localEulerAngles = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// Spins the rig from the left stick or the arrow keys, and straightens it when dead, idle or
    /// in any state that should not spin.
    /// </summary>
    void GPRotate(){
        if (IsDead()) {
            SetRotationStraight(10.0f);
            return;
        }

        float horizontal = (float)InputManager.ActiveDevice.LeftStickX;
        // Because & binds tighter than &&, the first part means a stick deflection under 0.05 with
        // neither arrow key held. Swimming, falling dead, walking, flapping or pressing jump also
        // stop the spin.
        if (Mathf.Abs(horizontal) < 0.05f && !Input.GetKey(KeyCode.LeftArrow) & !Input.GetKey(KeyCode.RightArrow) || swim || fallDown || boolWalk || flap || InputController.JumpButtonDown(true))
        {
            currentRotSpeed = 0f;
            if (boolWalk) {
                SetRotationStraight(8.0f);
            }
            else {
                SetRotationStraight(rotationRestoreSpeed);
            }
        }
        else {
            // Arrow keys override the stick with a full deflection of plus or minus 1.
            if (Input.GetKey(KeyCode.RightArrow))
            {
                horizontal = 1f;
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                horizontal = -1f;
            }
            // Eases toward -10 degrees per frame for full right. The easing rate runs from 1 per
            // second at no deflection to 10 per second at full deflection, so a stronger push
            // responds faster.
            currentRotSpeed = Mathf.Lerp(currentRotSpeed, -horizontal * 10f, Time.deltaTime * Mathf.Lerp(1f, 10f, Mathf.Abs(horizontal)));
        }
        // Applied in every branch, so a speed of 0 leaves the rig where straightening put it. This
        // finds the same child as playerRigPivot, by name.
        transform.Find("Player_Rig_Pivot").Rotate(new Vector3(0f, 0f, currentRotSpeed));
    }

    protected override void Awake() {
        base.Awake();

        // myTransform must be cached before the Find calls and Init use it.
        myTransform = transform;

        playerPivot = GameObject.Find("Player_Pivot");

        playerRigPivot = myTransform.Find("Player_Rig_Pivot");

        // Effect prefabs are loaded once here; CreateWalkSounds and DoubleJump instantiate copies.
        jumpFx = Resources.Load<GameObject>("Player/Fx_DoubleJump");
        cloudFx = Resources.Load<GameObject>("Player/Fx_RunningCloud");

        // Note: Init() will be called everytime the game restarts without destroying the player. The below code only happens at the first scene load.
        // Component Assignments
        sController = GameController.Instance.ScrollController;
        collisionResponder = GetComponent<PlayerCollisionResponder>();
    }

    /// <summary>
    /// Resets the player for a new run without destroying it.
    /// </summary>
    protected override void Init() {
        base.Init();
        // Cancels game-over and crash-position coroutines left over from the previous run.
        StopAllCoroutines();

        // The Jump upgrade sets the jump count; 1.9 floors to 1 and 2.0 gives 2.
        MaxJumps = Mathf.FloorToInt(GameController.Instance.GetUpgradeValue(GameController.Upgradeable.Jump));

        // Cancels a FallDown that is still pending by name from the previous run.
        CancelInvoke("FallDown");

        forceSpeedX = 0f;

        //set player start posit6ion
        myTransform.localEulerAngles = new Vector3(0, 0, 0);
        myTransform.Find("Player_Rig_Pivot").eulerAngles = new Vector3(0, 0, 0);

        myRigidbody2D.mass = 1f;
        myRigidbody2D.angularVelocity = 0f;

        //rigidbody init
        myRigidbody2D.fixedAngle = true;
        // A kinematic body is not moved by gravity or collisions, so the player stays put until
        // the body is made dynamic again.
        myRigidbody2D.isKinematic = true;
        SetGravityScale(2.5f);
        SetVelocity(Vector2.zero);
        EnableCollision();
        SetLimitOffset(0, 0, 0, 0);
        // Taken after SetGravityScale(2.5f), so the flap and fall baseline is that value.
        origGravityScale = GetGravityScale();

        //ball state init
        playerDead = false;
        forceToDefaultPos = true;
        isSliding = false;
        isInvincible = false;
        flap = false;
        boolWalk = false;
        doRotate = false;
        swim = false;
        jumpsCounter = 0;
        jumpCooldown = 0f;
        bumpCooldown = 0;
        burgerWalk = false;
        walkSound = SoundClip.StageStepsTwo;

        myTransform.localEulerAngles = new Vector3(0, 0, 0);
        // Example: an orthographic size of 6 lets jumps add velocity up to 4.5 units above the
        // camera centre.
        maximumHeight = myCamera.orthographicSize * 0.75f;

        //-- Animations
        //idle animation
        animator.SetBool("BoolWalk", false);
        animator.SetBool("BoolSwim", false);
        animator.SetBool("BoolFlap", false);
        animator.SetBool("BoolIsDead", false);

        //-- Effects
        //invincible visual
        if (!invincibleEffect) {
            invincibleEffect = (GameObject)Instantiate(Resources.Load("Powerups/InvincibleEffect"));
            invincibleEffect.transform.parent = GetComponent<StateSwitcher>().Head;
            invincibleEffect.transform.localPosition = new Vector3(0f, -0.1f, -0.2f);
            invincibleEffect.transform.localScale = new Vector3(1, 1, 1);
            invincibleEffect.SetActive(false);
        }

        CheckStopableSounds();

        //softjoint Limit
        SliderJoint2D sliderJoint = GetComponent<SliderJoint2D>();
        // Keeps the joint's existing minimum and caps its maximum translation at 12.
        if (sliderJoint != null) {
            var limit = new JointTranslationLimits2D();
            limit.min = sliderJoint.limits.min;
            limit.max = 12f;
            sliderJoint.limits = limit;
        }
    }

    protected override void Cleanup() {
        base.Cleanup();

        // Re-enables the pivot object found in Awake.
        playerPivot.SetActive(true);
    }

    /// <summary>
    /// Plays at most one step sound every 0.25 s while a living player walks, alternating between
    /// the two clips of the current surface. Example: after StageStepsTwo comes StageStepsOne.
    /// Switching onto a burger from a stage clip starts with BurgerStepsOne, because the stage clip
    /// differs from it.
    /// </summary>
    public void CreateWalkSounds() {
        if (playerDead || !boolWalk || Time.time < timeStep) {
            return;
        }

        timeStep = Time.time + .25f;

        //walk audio playback and particles
        if (burgerWalk) {
            if (walkSound != SoundClip.BurgerStepsOne) {
                walkSound = SoundClip.BurgerStepsOne;
            }
            else {
                walkSound = SoundClip.BurgerStepsTwo;
            }
        }
        else {
            if (walkSound != SoundClip.StageStepsOne) {
                walkSound = SoundClip.StageStepsOne;
            }
            else {
                walkSound = SoundClip.StageStepsTwo;
            }
        }
        GameController.Instance.AudioController.PlaySound(walkSound);

        // The cloud is parented to the walked-on object so it moves with it, and placed half a
        // unit behind the player.
        if (collisionResponder.walkableObject != null) {
            GameObject clone = (GameObject)Instantiate(cloudFx);
            Transform parent = collisionResponder.walkableObject.transform;
            clone.transform.parent = parent;
            clone.transform.position = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// When the feet leave a plain guitar neck while the scrape is playing, fades the scrape out
    /// over 0.6 s and stops it after the same delay. Clearing the flag makes this run only once per
    /// scrape.
    /// </summary>
    public void CheckStopableSounds() {
        //snd_guitarScrape
        if (!feetCollision && AudioController.Instance.guitarScrape && SpriteController.Instance.GetGuitarVariation() == GuitarService.NONE) {
            GameController.Instance.AudioController.FadeSound(SoundClip.GuitarScrape, 0f, .6f);
            Invoke("StopGuitar", .6f);
            AudioController.Instance.guitarScrape = false;
        }
    }

    /// <summary>
    /// Checks the guitar variation again, because it may have changed during the 0.6 s fade.
    /// </summary>
    void StopGuitar() {
        if (SpriteController.Instance.GetGuitarVariation() == GuitarService.NONE) {
            AudioController.Instance.StopSound(SoundClip.GuitarScrape);
        }
    }

    /// <summary>
    /// Spin for keyboard or touch play; GPRotate handles gamepad mode instead.
    /// </summary>
    void RandomRotation() {
        if (InputController.useGamepad)
        {
            return;
        }
        // Dead, sliding or in jump cooldown: spinning stops and the rig snaps upright at once,
        // instead of easing.
        if (playerDead || isSliding || jumpCooldown > 0)
        {
            doRotate = false;
            playerRigPivot.localEulerAngles = Vector3.zero;
        }

        if (doRotate) {
            //rotate ball
            playerRigPivot.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);

            // A flap ends the spin, so the next frame straightens instead.
            if (flap) doRotate = false;
        }
        else {
            SetRotationStraight(rotationRestoreSpeed);
        }
    }

    /// <summary>
    /// Random.Range on ints returns -90 to 89, so the speed is -112.5 to 111.25 degrees per second.
    /// A quarter of the time it is multiplied by 4; for example 40 becomes 50, then 200.
    /// </summary>
    void SetRandomRotationspeed() {
        doRotate = true;
        //25% chance for a fast rotation
        rotationSpeed = Random.Range(-90, 90) * 1.25f;
        if (Random.value < 0.25f) {
            rotationSpeed *= 4.0f;
        }
    }

    /// <summary>
    /// Swim(true) stops walking, restores all jumps and ends a slide. Walk and Swim only call each
    /// other with false, so they cannot recurse.
    /// </summary>
    void Swim(bool doInitiate) {
        if (doInitiate) {
            animator.SetBool("BoolSwim", true);
            Walk(false);
            jumpsCounter = 0;
            if (isSliding) {
                isSliding = false;
            }
        }
        else {
            animator.SetBool("BoolSwim", false);
        }

        swim = doInitiate;
    }

    /// <summary>
    /// Walk(true) ends swimming and restores all jumps, so each landing on a walkable surface
    /// resets jumpsCounter.
    /// </summary>
    void Walk(bool doInitiate) {
        if (doInitiate) {
            animator.SetBool("BoolWalk", true);
            boolWalk = true;
            Swim(false);
            jumpsCounter = 0;
        }
        else {

            boolWalk = false;
            animator.SetBool("BoolWalk", false);
        }
    }

    void Hit(PlayerCollisionResponder.BodyPart bodyPart) {
        // An int range of 0 to 2 yields 0 or 1, so each hit trigger plays about half the time.
        int i = Random.Range(0, 2);

        if (i != 1)
        {
            animator.SetTrigger("TriggerHitTop");
        }
        else {
            animator.SetTrigger("TriggerHitBottom");
        }
    }

    void OnTopOf(GameObject other) {
        // Stores the object being walked on so CreateWalkSounds can parent step clouds to it.
        collisionResponder.walkableObject = other;
    }

    public bool IsDead() {
        return playerDead;
    }


    /// <summary>
    /// Setting lastJumpTry to -1 stops the buffer from firing again: Time.time is never negative
    /// and the shown tolerances are under 1, so -1 is never greater than Time.time minus the
    /// tolerance.
    /// </summary>
    private void FirstJump() {
        lastJumpTry = -1;
        SetRandomRotationspeed();
        animator.SetTrigger("TriggerJump");
        TutorialController.Instance.StepDone(1);

        Jump();
    }

    private void DoubleJump() {
        lastJumpTry = -1;
        doRotate = false;
        animator.SetTrigger("TriggerDoubleJump");
        TutorialController.Instance.StepDone(4);

        // The burst effect only spawns while the base layer is in an airborne state, not during a
        // ground transition.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("JumpingUp") ||
            animator.GetCurrentAnimatorStateInfo(0).IsName("Falling") ||
            animator.GetCurrentAnimatorStateInfo(0).IsName("Flying")) {
            Instantiate(jumpFx, myTransform.position, Quaternion.identity);
        }

        Jump();
    }

    /// <summary>
    /// jumpForce -1 means use JumpPower. The velocity is only set below the height cap, but the
    /// counter and state changes below happen either way.
    /// </summary>
    public void Jump(bool selfInduced = true, float jumpForce = -1) {
        if (jumpForce == -1) {
            jumpForce = JumpPower;
        }

        if (myTransform.position.y <= myCameraTransform.position.y + maximumHeight) {
            SetVelocityY(jumpForce); // JUMP!!
        }

        // A jump the player made uses one jump. A bounce from a drum, ball or crowd resets the
        // counter instead, so the next press goes down NormalUpdate's first-jump branch.
        if (selfInduced) {
            jumpsCounter++;
        }
        else {
            jumpsCounter = 0; // If player gets in contact with crowd there is a little buffer where the player can double jump
        }


        if (elasticTargetY != -1) {
            elasticTargetY = -1;
        }

        // A jump always leaves the walk and swim states; neither call with false resets the
        // counter.
        Walk(false);
        Swim(false);
    }

    /// <summary>
    /// Starts a slide that suspends NormalUpdate until swimming or crowd contact clears isSliding.
    /// The stage-end slip passes false to keep the coins.
    /// </summary>
    void Slip(bool loseCoins = true) {
        animator.SetTrigger("TriggerSlip");
        animator.SetBool("BoolFlap", false);
        animator.SetBool("BoolWalk", false);
        boolWalk = false;
        isSliding = true;

        if (loseCoins) {
            GameController.Instance.AudioController.PlaySound(SoundClip.LooseCoins);
            LoseCoins(5);
        }
    }

    void BumpHead() {
        // No re-trigger while the knock animation is playing or within 0.4 s of the last bump.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HeadKnocking")) {
            if (bumpCooldown < 0) {
                bumpCooldown = 0.4f;

                animator.SetTrigger("TriggerHeadBump");
                starAnimator.SetTrigger("HeadBump");

                GameController.Instance.AudioController.PlaySound(SoundClip.Bump);
                Utilities.PlayVibration(99, VibrationStrength.Strong);
                Utilities.PlayVibration(100, VibrationStrength.Medium);

                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.HeadBump));
                AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.HeadBump, null));
            }
        }

    }

    /// <summary>
    /// Get base duration of the invincibility
    /// </summary>
    public float GetInVincibleTime() {
        return InvincibilityTime;
    }

    /// <summary>
    /// Set base duration of the invincibility
    /// </summary>
    public void SetInVincibleTime(float time) {
        InvincibilityTime = time;
    }

    /// <summary>
    /// Returns whether the player is invincible
    /// </summary>
    public bool IsInvincible() {
        return isInvincible;
    }

    /// <summary>
    /// Sets Player isInvincible to true, Active InvincibleEffect
    /// </summary>
    public void SetInvincible() {
        // Restarting the invoke gives a full InvincibilityTime from now, so repeated grants extend
        // it rather than stack.
        CancelInvoke("StopInvincible");
        Invoke("StopInvincible", InvincibilityTime);

        if (invincibleEffect != null) {
            invincibleEffect.SetActive(true);
        }
        isInvincible = true;
    }

    /// <summary>
    /// Sets Player isInvincible to false
    /// </summary>
    public void SetVincible() {
        // Only clears the flag; the visual effect is left as it is.
        isInvincible = false;
    }

    /// <summary>
    /// Stop Player invincibility, call InvincibleEffect stop method
    /// </summary>
    public void StopInvincible() {
        // Only tells the effect component to stop; isInvincible is not changed in this method.
        invincibleEffect.transform.GetComponent<InvincibleEffect>().StopEffect();
    }

    /// <summary>
    /// Removes coins from the player.
    /// </summary>
    /// <param name="count">number of coins</param>
    public void LoseCoins(int count) {
        // Coin loss is skipped entirely while invincible.
        if (isInvincible) {
            return;
        }

        //this prevents that the player loses more coins then he has
        count = Mathf.Clamp(count, 0, GameController.Instance.GetPlayerGameCoins());

        CoinBar.Instance.Decrement(count);
        GameController.Instance.SetPlayerCoins(Mathf.Max(0, GameController.Instance.GetPlayerCoins() - count));
        GameController.Instance.DecrementPlayerInGameCoins(count);

        // One coin asset is dropped per lost coin, at a random height from 0.25 below to 0.5 above
        // the player.
        for (int i = 0; i < count; i++) {
            GameObject coin = AssetLoaderSDL.Instance.GetAsset(1063);
            Vector3 position = myTransform.position + new Vector3(0, Random.Range(-0.25f, 0.5f), 0);

            coin.transform.position = position;
        }
    }

    /// <summary>
    /// Opens the game over panels
    /// </summary>
    IEnumerator OpenGameOverPanels() {
        // Hides the HUD, then shows the revive panel or the score panel. Revive is offered while
        // revives remain, unless the player gave up. Example: TimesRevived 1 with MaxRevives 1
        // darkens the vignette to 0.6, later to 0.8, waits 0.75 s and opens the score panel.
        PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);

        // play kid cry sound effect
        AudioController.Instance.PlaySound(SoundClip.CrowdDeath);

        var canRevive = PanelsController.Instance.Revive.TimesRevived < PanelsController.Instance.Revive.MaxRevives && causeOfDeath != "gave up";
        if (!canRevive)
        {
            GameController.Instance.CameraController.LerpVignetteAlpha(0.6f, 1);
        }

        // Waits 1.75 s if the scroll is still moving, except after a gap death.
        if (GameController.Instance.ScrollController.GetScrollSpeed() > 0 && causeOfDeath != "Obstacle_Gap")
        {
            yield return new WaitForSeconds(1.75f);
        }

        if (canRevive)
        {
            PanelsController.Instance.OpenPanel(PanelsController.Instance.Revive);
        }
        else // this is game over!
        {
            GameController.Instance.CameraController.LerpVignetteAlpha(0.8f, 1.5f);
            yield return new WaitForSeconds(0.75f);

            if (GameController.Instance.IsEndlessLevel()) {
                PanelsController.Instance.OpenPanel(PanelsController.Instance.Score);
            }
            else {
                PanelsController.Instance.OpenPanel(PanelsController.Instance.LevelScore);
            }
        }
    }

    /// <summary>
    /// Reanimate after game over by showering the screen clean
    /// </summary>
    public void Reanimate() {
        // Audio resetting
        AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 1f, .4f, 0);
        // Brings both audio buses back to full volume after death lowered them.
        AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, 1f, .4f, 0);

        // Collision resetting
        GameController.Instance.HeightCollider.SetColliderActive(true);

        // Effect creation
        GameObject shockWave = AssetLoaderSDL.Instance.GetAsset(1073);
        // The shock wave starts at the left edge of the camera plus the game offset, at height
        // 3.5, and collects coins.
        shockWave.transform.position = new Vector3(ScreenInfo.cameraLeft + sController.GetGameOffset(), 3.5f, 0);
        shockWave.GetComponent<ShockWave>().collectCoins = true;

        // Powerup removal
        GetComponent<StateSwitcher>().GetPowerup(StateSwitcher.PowerUps.Default);
        // Drops any power-up and grants invincibility through the player's state switcher.
        GameController.Instance.Player.GetComponent<StateSwitcher>().SetInvincible();

        reanimateTimer = 0.1f;
        fallDown = false;
    }

    /// <summary>
    /// Do the player-falling after death
    /// </summary>
    public void FallDown(bool force = false) {
        // Without force, this only acts while the dead-obstacle idle state plays. It halves
        // gravity and tosses the body back and up by (-1, 3.5).
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Dead_ObstacleIdle") && !force) {
            return;
        }

        SetGravityScale(origGravityScale * 0.5f);
        SetVelocity(new Vector2(-1, 3.5f));
        FreezeVelocity(false, false);

        animator.SetTrigger("FallDead");
        fallDown = true;
    }

    /// <summary>
    /// Ends the run without Crash: the player is marked dead, forced to fall and the scroll stops.
    /// No game-over panels are started here.
    /// </summary>
    public void StopRun() {
        playerDead = true;
        forceToDefaultPos = false;

        animator.SetBool("BoolIsDead", true);
        SetVelocity(Vector2.zero);
        FallDown(true);
        GameController.Instance.ScrollController.GetLightHandler().FocusPlayer();

        animator.SetTrigger("TriggerDeathNormal");

        GameController.Instance.ScrollController.SetScrollSpeed(0);
    }

    /// <summary>
    /// This is called when the player hits an obstacle
    /// </summary>
    /// <param name="tag">Obstacle tag</param>
    /// <param name="other">The collider the player hit, can be used for making coins bigger if hit by a projectile</param>
    /// <param name="ignorePlayerDead">Some events use this to end the game making the player wait, in this case we don't want the player to end the game earlier</param>
    public override void Crash(string tag, Collider2D other = null, bool ignorePlayerDead = false, bool manualGameAbort = false) {
        // A manual abort runs the death effects and starts the game-over panels at once. It sets
        // playerDead, so the check below returns unless ignorePlayerDead is also passed.
        if (manualGameAbort) {
            stateSwitcher.GetPowerup(StateSwitcher.PowerUps.Default);
            playerDead = true;

            Utilities.PlayVibration(96, VibrationStrength.Strong);
            Utilities.PlayVibration(97, VibrationStrength.Medium);

            forceToDefaultPos = false;
            animator.SetBool("BoolIsDead", true);
            SetVelocityX(0);
            GameController.Instance.ScrollController.GetLightHandler().FocusPlayer();

            CoinBar.Instance.Reset();
            stateSwitcher.RemoveGadget(StateSwitcher.PowerUps.DoubleCoin);
            AudioController.Instance.PlayVocal(VocalClip.Death);
            causeOfDeath = "gave up";
            animator.SetTrigger("TriggerDeathNormal");
            StartCoroutine(OpenGameOverPanels());
            GameController.Instance.ScrollController.SetScrollSpeed(0, true);

            // stop ambient sounds & music
            AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, .25f, .4f, 0);
            AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, .1f, .4f, 0);
            AudioController.Instance.FadeMusic(.25f, .4f);
        }

        // After death only callers that pass ignorePlayerDead get through, and with collision
        // turned off nothing does.
        if ((playerDead && !ignorePlayerDead) || !activeCollision) {
            return;
        }

        // invincible mode: the player just hits everything, kills stuff, smashes things
        if (isInvincible) {
            if (other != null) {
                other.gameObject.SetActive(true);

                if (other.gameObject.layer != LayerMask.NameToLayer("Player") && other.gameObject.layer != LayerMask.NameToLayer("Crowd") &&
                    other.gameObject.layer != LayerMask.NameToLayer("Misc") && other.gameObject.layer != LayerMask.NameToLayer("CrowdWave")) {

                    if (other.gameObject.name.Contains("Scaffold")) {
                        MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Scaffold));
                    }

                    if (!other.gameObject.name.Contains("SoundBoxCollider")) {
                        ObjectSmashAway oba = other.gameObject.AddComponent<ObjectSmashAway>();
                        oba.SmashAway(other.transform.position.y, 15f);
                    }
                }
            }
            return;
        }


        // if stagediving, don't die!
        if (GameController.Instance.ScrollController.useAttic) {
            AudioController.Instance.PlayVocal(VocalClip.Death, -1, .85f);

            jumpCooldown = 2f;

            if (!stateSwitcher.HasShieldLayer()) {
                stateSwitcher.SetInvincible();
            }

            return;
        }


        // check for shield
        if (ShieldUsed()) {
            return;
        }

        // From here on the hit is fatal; the shared death effects run before the per-tag handling.
        playerDead = true;


        // stop ambient sounds & music
        AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, .25f, .4f, 0);
        AudioController.Instance.FadeBusToVolume(AudioBus.OBSTACLES, .1f, .4f, 0);
        AudioController.Instance.FadeMusic(.25f, .4f);

        Utilities.PlayVibration(96, VibrationStrength.Strong);
        Utilities.PlayVibration(97, VibrationStrength.Medium);

        forceToDefaultPos = false;
        animator.SetBool("BoolIsDead", true);
        SetVelocityX(0);
        GameController.Instance.ScrollController.GetLightHandler().FocusPlayer();

        CoinBar.Instance.Reset();
        stateSwitcher.RemoveGadget(StateSwitcher.PowerUps.DoubleCoin);

        switch (tag) {
            case "Obstacle_Walkable":
            case "Obstacle_PianoKeys":
            case "Obstacle_Burger":
            case "Obstacle_GuitarNeck":
            case "Obstacle_Cactus":
                // The burger and cactus tags have their own death sounds; the other walkable tags
                // share the scaffold sound.
                if (tag == "Obstacle_Burger") {
                    GameController.Instance.AudioController.PlaySound(SoundClip.DeathBurger);
                }
                else if (tag == "Obstacle_Cactus") {
                    GameController.Instance.AudioController.PlaySound(SoundClip.Cactus);
                }
                else {
                    GameController.Instance.AudioController.PlaySound(SoundClip.DeathScaffold);
                }

                animator.SetTrigger("TriggerDeathNormal");
                animator.SetBool("BoolIsDead", true);
                GameController.Instance.ScrollController.SetScrollSpeed(0);
                SetVelocity(Vector2.zero);
                FreezeVelocity(true, true);

                playerDead = true;
                // Once physics has settled, the body is moved to the obstacle's face; see
                // InvokeCrashPosition.
                StartCoroutine(InvokeCrashPosition(other));

                GameController.Instance.CameraController.Shake(.3f, .075f);

                // Scaffolding & Missions, & Achievements & HOF
                if (other.CompareTag("Obstacle_Walkable")) {
                    HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Scaffold));
                }
                else if (other.CompareTag("Obstacle_GuitarNeck")) {
                    // Example: scroll speed 10 and deltaTime 0.016 report 0.064.
                    AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.GuitarSlide, GameController.Instance.ScrollController.GetScrollSpeed() * 0.4f * Time.deltaTime));
                }
                else if (other.CompareTag("Obstacle_PianoKeys")) {
                    AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.PianoKey, GameController.Instance.ScrollController.GetScrollSpeed() * 0.4f * Time.deltaTime));
                }

                break;

            case "Obstacle_Soundbox":
                if (GameController.Instance.ScrollController.useAttic) {
                    GameController.Instance.ScrollController.SwitchStage(false);
                }

                GameController.Instance.AudioController.PlaySound(SoundClip.DeathSpeaker);

                GameController.Instance.ScrollController.SetScrollSpeed(0);
                animator.SetTrigger("TriggerDeathNormal");
                SetVelocity(Vector2.zero);
                FreezeVelocity(true, true);

                StartCoroutine(InvokeCrashPosition(other));
                break;

            case "Obstacle_Thrown":
                // The projectile is handed back to the asset loader.
                animator.SetTrigger("TriggerDeathNormal");
                GameController.Instance.ScrollController.SetScrollSpeed(0);
                AssetLoaderSDL.Instance.RemoveAsset(other.gameObject);
                break;

            case "Obstacle_Electro":
                GameController.Instance.AudioController.PlaySound(SoundClip.DeathElectro);
                HOFController.instance.SendInfo(new HOFInfo.HOFDeathInfo(HOFInfo.HOFDeathInfo.Target.Electro));

                GameController.Instance.ScrollController.SetScrollSpeed(0);
                animator.SetTrigger("TriggerDeathElectro");
                SetVelocity(Vector2.zero);
                FreezeVelocity(true, false);

                StartCoroutine(InvokeCrashPosition(other));
                break;

            case "Obstacle_Fire":
                GameController.Instance.AudioController.PlaySound(SoundClip.DeathPyro);
                HOFController.instance.SendInfo(new HOFInfo.HOFDeathInfo(HOFInfo.HOFDeathInfo.Target.Fire));

                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Volcano));

                GameController.Instance.ScrollController.SetScrollSpeed(0, true);

                GameObject temp_Fx_DeadPyro = Instantiate(Resources.Load<GameObject>("Player/Fx_DeadPyro"), myTransform.position, Quaternion.identity) as GameObject;
                temp_Fx_DeadPyro.transform.parent = myTransform;

                animator.SetTrigger("TriggerDeathFlames");
                break;

            case "TNT":
            case "Obstacle_Bomb":
                // A bomb carries its component on the collider itself; for TNT, the dynamite
                // component sits on the parent.
                if (other.GetComponent<ObstacleBomb>() != null) {
                    other.GetComponent<ObstacleBomb>().Explode();
                }
                else if (tag == "TNT") {
                    other.transform.parent.GetComponent<ObstacleDynamite>().Explode();
                }

                GameController.Instance.AudioController.PlaySound(SoundClip.Revive);
                GameController.Instance.ScrollController.SetScrollSpeed(0, true);

                GameObject temp_Fx_DeadPyroXplo = Instantiate(Resources.Load<GameObject>("Player/Fx_DeadPyro"), myTransform.position, Quaternion.identity) as GameObject;
                temp_Fx_DeadPyroXplo.transform.parent = transform;

                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Bomb));
                HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Bomb));

                animator.SetTrigger("TriggerDeathBomb");
                fallDown = true;
                break;

            case "Obstacle_Gap":
                GameController.Instance.AudioController.PlaySound(SoundClip.DeathFloor);
                HOFController.instance.SendInfo(new HOFInfo.HOFDeathInfo(HOFInfo.HOFDeathInfo.Target.Gap));

                // The velocity is zeroed but not frozen, and OpenGameOverPanels skips its wait for
                // this tag.
                animator.SetTrigger("TriggerDeathGap");
                GameController.Instance.ScrollController.SetScrollSpeed(0, true);
                SetVelocity(Vector2.zero);

                break;

            case "Obstacle_NoWalk":
                animator.SetTrigger("TriggerDeathNoWalk");
                GameController.Instance.ScrollController.SetScrollSpeed(0, true);

                // Only glass kills with extra sound and mission reports and drops straight down;
                // other no-walk objects just trigger the animation.
                if (other != null && other.name.Contains("Glass")) {
                    GameController.Instance.AudioController.PlaySound(SoundClip.Glass);

                    // AddMission
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Glass));
                    HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Glass));

                    SetVelocityY(0);
                    fallDown = true;
                }

                break;

            case "SecurityGuy":
                // The body is left unfrozen and marked as falling.
                FreezeVelocity(false, false);
                fallDown = true;

                break;
        }

        AudioController.Instance.PlayVocal(VocalClip.Death);
        // causeOfDeath must be set before StartCoroutine, because OpenGameOverPanels reads it
        // before its first yield.
        causeOfDeath = tag;

        StartCoroutine(OpenGameOverPanels());
    }

    /// <summary>
    /// Waits for the next physics step and one more frame, so the raycasts in SetCrashPosition see
    /// where the body came to rest.
    /// </summary>
    IEnumerator InvokeCrashPosition(Collider2D other) {
        yield return new WaitForFixedUpdate();
        yield return 1;
        SetCrashPosition(other);
    }

    /// <summary>
    /// Casts 1 unit to the left from the rig centre, then 0.3 above and 0.3 below it. If something
    /// is hit and it is the obstacle, the player is moved to 0.15 short of the hit point. If a
    /// different collider is hit, nothing moves. Only when nothing is hit to the left are the same
    /// three rays cast to the right.
    /// </summary>
    void SetCrashPosition(Collider2D other) {
        if (other != null) {
            RaycastHit2D hit = Physics2D.Raycast(playerRigPivot.position, -Vector2.right, 1.0f, LAYERMASK_BODY);
            if (hit.collider == null) {
                hit = Physics2D.Raycast((Vector2)playerRigPivot.position + new Vector2(0, .3f), -Vector2.right, 1.0f, LAYERMASK_BODY);
            }
            if (hit.collider == null) {
                hit = Physics2D.Raycast((Vector2)playerRigPivot.position + new Vector2(0, -.3f), -Vector2.right, 1.0f, LAYERMASK_BODY);
            }

            if (hit.collider != null) {
                if (hit.collider == other) {
                    transform.position = new Vector3(hit.point.x - groundTime, transform.position.y, transform.position.z);
                }
            }
            else {
                hit = Physics2D.Raycast(playerRigPivot.position, Vector2.right, 1.0f, LAYERMASK_BODY);
                if (hit.collider == null) {
                    hit = Physics2D.Raycast((Vector2)playerRigPivot.position + new Vector2(0, .3f), Vector2.right, 1.0f, LAYERMASK_BODY);
                }
                if (hit.collider == null) {
                    hit = Physics2D.Raycast((Vector2)playerRigPivot.position + new Vector2(0, -.3f), Vector2.right, 1.0f, LAYERMASK_BODY);
                }

                if (hit.collider != null && hit.collider == other) {
                    transform.position = new Vector3(hit.point.x - groundTime, transform.position.y, transform.position.z);

                }
            }
        }
    }

    /// <summary>
    /// Callback when the player hits an obstacle by its trigger area.
    /// </summary>
    /// <param name="tag">Obstacle tag/type</param>
    /// <param name="bodyPart">Body part type (feet/head/body)</param>
    /// <param name="other">Collided object</param>
    public override void Collision(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Feet, Collider2D other = null) {
        // Contacts are ignored after death, while the component is disabled, or with collision
        // turned off.
        if (playerDead || !enabled || !activeCollision) {
            return;
        }
        switch (tag) {
            case "SurfingTrigger":
                // The trigger is destroyed so it fires once; the jump uses 12.5 and counts as one
                // of the player's own jumps.
                Destroy(other.gameObject);
                GameController.Instance.AudioController.PlayVocal(VocalClip.Start);
                GameController.Instance.AudioController.PlaySound(SoundClip.JumpOffStage);
                GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer);
                Jump(true, 12.5f);
                break;

            case "MusicTrigger":
                Destroy(other.gameObject);
                break;

            case "StageEndTrigger":
                // Running off the stage end without having jumped slips without coin loss and
                // tosses the player forward with (5, 6). slipFromStage keeps input alive during
                // the slide.
                if (jumpsCounter == 0) {
                    slipFromStage = true;
                    Slip(false);
                    SetVelocity(new Vector2(5, 6));
                }

                break;

            case "StageLeftTrigger":
                break;

            case "CrowdTile": {
                    // Swimming only starts when the player lands on the crowd while falling, not
                    // when rising through it.
                    if (GetVelocity().y < 0 && !swim) {
                        Swim(true);
                    }

                    if (jumpCooldown > 0) {
                        jumpCooldown = 0;
                    }

                    // Replays a press made within crowdJumpTollerance before touching the crowd.
                    if (lastJumpTry > Time.time - crowdJumpTollerance) {
                        FirstJump();
                    }

                    break;
                }

            case "Obstacle_Harmless": {
                    Hit(bodyPart);

                    // Hit and coin loss happen even if the object has no ThrownNonLethal
                    // component.
                    if ((other.GetComponent<ThrownNonLethal>() != null)) {
                        other.GetComponent<ThrownNonLethal>().Explode();
                    }

                    Utilities.PlayVibration(93, VibrationStrength.Strong);

                    // The names carry the "(Clone)" suffix that Instantiate adds; unknown objects
                    // get the generic harmless sound.
                    switch (other.transform.name)
                    {
                        case "ThrownBanana(Clone)":
                            AudioController.Instance.PlaySound(SoundClip.ThrownBanana);
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownBanana));
                            break;
                        case "ThrownBottle(Clone)":
                            AudioController.Instance.PlaySound(SoundClip.ThrownBottle);
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownBottle));
                            break;
                        case "ThrownBowlingBall(Clone)":
                            AudioController.Instance.PlaySound(SoundClip.ThrownBowlingBall);
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownBowling));
                            break;
                        case "ThrownFootball(Clone)":
                            AudioController.Instance.PlaySound(SoundClip.ThrownFootball);
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownRugby));
                            break;
                        case "ThrownShoe(Clone)":
                            AudioController.Instance.PlaySound(SoundClip.ThrownShoe);
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownShoe));
                            break;
                        case "ThrownTomato(Clone)":
                            AudioController.Instance.PlaySound(SoundClip.ThrownTomato);
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownTomato));
                            break;
                        case "ThrownIceskate(Clone)":
                            AudioController.Instance.PlaySound(SoundClip.ThrownIceSkate);
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownIceSkate));
                            break;
                        case "ThrownCurl(Clone)":
                            AudioController.Instance.PlaySound(SoundClip.ThrownCurl);
                            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ThrownCurl));
                            break;
                        default:
                            AudioController.Instance.PlaySound(SoundClip.ObstacleHarmless);
                            break;
                    }

                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Thrown));

                    AudioController.Instance.PlayVocal(VocalClip.Death, -1, .85f);

                    // Coins are kept during the tutorial.
                    if (!TutorialController.Instance.IsActive()) {
                        LoseCoins(15);
                    }

                    break;
                }

            case "Obstacle_Burger":
            case "Obstacle_PianoKeys":
            case "Obstacle_Walkable":
                switch (bodyPart) {
                    case PlayerCollisionResponder.BodyPart.Feet:
                        // Feet on a scaffold-like obstacle give jump grace and set the current
                        // walkable object.
                        groundedTimer = groundTime; // For late jump buffer

                        // With JumpPower 13, the threshold is 9.75, so a contact while still
                        // rising at 10 does not start walking.
                        if (GetVelocity().y <= JumpPower * 0.75f) {
                            Walk(true);
                        }

                        OnTopOf(other.gameObject);

                        if (other.CompareTag("Obstacle_Burger")) {
                            other.GetComponent<Burger>().OnTriggerEnter2D(myCollider);
                            burgerWalk = true;
                        }
                        else if (other.CompareTag("Obstacle_PianoKeys")) {
                            other.GetComponent<Piano>().Hit(myCollider);
                            burgerWalk = false;
                        }
                        // If Walkable is used for the Crate Mission
                        else {
                            HOFController.instance.SendInfo(new HOFInfo.HOFDistanceInfo(HOFInfo.HOFDistanceInfo.Target.Scaffold));
                            burgerWalk = false;
                        }

                        // Replays a press made within scaffoldJumpTollerance before landing.
                        if (lastJumpTry > Time.time - scaffoldJumpTollerance) {
                            FirstJump();
                        }

                        break;

                    case PlayerCollisionResponder.BodyPart.Head:
                        BumpHead();
                        break;

                    case PlayerCollisionResponder.BodyPart.Body:
                        // Body contact is a crash. In the attic, Crash does not kill, and the
                        // matching death sound plays here instead.
                        Crash(tag, other);

                        if (GameController.Instance.ScrollController.useAttic) {
                            if (other.transform.name.Contains("Scaffold")) {
                                GameController.Instance.AudioController.PlaySound(SoundClip.DeathScaffold);
                            }
                            else {
                                GameController.Instance.AudioController.PlaySound(SoundClip.DeathSpeaker);
                            }
                        }

                        break;
                }

                break;

            case "Obstacle_GuitarNeck":
                switch (bodyPart) {
                    case PlayerCollisionResponder.BodyPart.Feet:
                        groundedTimer = groundTime; // For late jump buffer

                        if (GetVelocity().y <= JumpPower * 0.75f) {
                            Walk(true);
                        }

                        OnTopOf(other.gameObject);

                        if (SpriteController.Instance.GetGuitarVariation() == GuitarService.NONE) {
                            // Cancels a pending StopGuitar from an earlier fade so it cannot cut
                            // off the new scrape.
                            CancelInvoke("StopGuitar");

                            AudioController.Instance.guitarScrape = true;
                            GameController.Instance.AudioController.FadeSound(SoundClip.GuitarScrape, 1f, .1f);
                            GameController.Instance.AudioController.PlaySound(SoundClip.GuitarScrape);
                        }

                        break;

                    case PlayerCollisionResponder.BodyPart.Head:
                        BumpHead();
                        break;
                }

                break;

            case "Obstacle_Soundbox":
                Crash(tag);
                break;

            case "Obstacle_Thrown":
                Crash(tag, other);
                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Thrown));
                break;

            case "Obstacle_Electro":
                // In the attic this hit costs 15 coins and disables the cable. Crash below then
                // does not end the run, because it returns through its invincible or attic branch.
                if (GameController.Instance.ScrollController.useAttic) {
                    LoseCoins(15);
                    other.enabled = false;
                    AudioController.Instance.PlaySound(SoundClip.DeathElectro, null, 0f, .85f);
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.ElectricCable));
                }

                Crash(tag);
                break;

            case "Obstacle_Gap":
                Crash(tag);
                break;

            case "Obstacle_Fire":
                // Same attic handling as the electric cable, for fire.
                if (GameController.Instance.ScrollController.useAttic) {
                    LoseCoins(15);
                    other.enabled = false;
                    AudioController.Instance.PlaySound(SoundClip.DeathPyro, null, 0f, .85f);
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Volcano));
                }

                Crash(tag);
                break;

            case "TNT":
            case "Obstacle_Bomb":
                Crash(tag, other);
                break;

            case "Obstacle_Slip":
                // Starts the object's animation and disables its box collider so the slip triggers
                // once.
                if (other != null) {
                    if (other.gameObject.GetComponent<Animator>() != null) {
                        other.gameObject.GetComponent<Animator>().enabled = true;
                        other.gameObject.GetComponent<Animator>().Play(0);
                    }

                    if (other.gameObject.GetComponent<BoxCollider2D>() != null) {
                        other.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    }
                }


                Utilities.PlayVibration(94, VibrationStrength.Strong);

                // Check for Object Type
                if (other.name.Contains("Trash")) {
                    GameController.Instance.AudioController.PlaySound(SoundClip.Rubbish);
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Trash));
                }
                else if (other.name.Contains("Rope")) {
                    GameController.Instance.AudioController.PlaySound(SoundClip.RopeStumble);
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.RolledRope));
                }
                else if (other.name.Contains("Puddle")) {
                    GameController.Instance.AudioController.PlaySound(SoundClip.Puddle);
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Puddle));
                    HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Puddle));
                }
                else {
                    GameController.Instance.AudioController.PlaySound(SoundClip.BananaSlip);
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Banana));
                    HOFController.instance.SendInfo(new HOFInfo.HOFCollisionInfo(HOFInfo.HOFCollisionInfo.Target.Banana));
                }



                Slip();

                break;


            case "Obstacle_NoWalk":
                Crash(tag, other);
                break;


            case "Obstacle_Bounce":
                // An external bounce: JumpPower upward and a full reset of jumpsCounter.
                Jump(false);
                break;

            case "Obstacle_Drum":
                // Only landing on a drum bounces. A side or head hit just smashes it while
                // invincible, and otherwise does nothing.
                if (bodyPart == PlayerCollisionResponder.BodyPart.Feet) {
                    GameController.Instance.AudioController.PlaySound(SoundClip.JumpDrum);
                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Drum));

                    Utilities.PlayVibration(95, VibrationStrength.Strong);

                    if (other.transform.parent != null) {
                        Animator animatorScript = other.gameObject.transform.parent.GetComponent<Animator>();
                        animatorScript.SetTrigger("TriggerJump");
                    }

                    Jump(false);
                }
                else {
                    if (IsInvincible()) {
                        //breake the object as player is invincible
                        Crash(tag, other);
                    }
                }
                break;

            case "Obstacle_BounceToAttic":
                // Bounces just high enough for the attic: at y = 4 the jump force is 31 - 4 = 27.
                // Jumping is then locked for 1.75 s and the stage switches.
                if (bodyPart == PlayerCollisionResponder.BodyPart.Feet) {
                    StopInvincible();

                    Jump(false, 31 - myTransform.position.y);
                    GameController.Instance.AudioController.PlaySound(SoundClip.JumpSoundbox);
                    jumpCooldown = 1.75f;
                    SetGravityScale(origGravityScale);
                    if (other != null) {
                        other.GetComponent<SoundBoxCollider>().OnTriggerEnter2D(myCollider);
                    }
                    GameController.Instance.ScrollController.SwitchStage(true);

                    MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.AtticBox));
                }
                else {
                    if (IsInvincible()) {
                        // While invincible, a side hit smashes the box's grandparent object.
                        ObjectSmashAway oba = other.gameObject.transform.parent.parent.gameObject.AddComponent<ObjectSmashAway>();
                        oba.SmashAway(other.transform.position.y, 15f);
                    }
                }
                break;

            case "Obstacle_Dynamite":
                if (other.GetComponent<ObstacleDynamite>() != null) {
                    other.GetComponent<ObstacleDynamite>().Explode(true);
                }
                break;

            case "SecurityGuy":
                //avoid causing multiple events when colliding with the guy
                other.GetComponent<BoxCollider2D>().enabled = false;

                // ShieldUsed is evaluated first, so a shield layer is used up here even while
                // invincible.
                if (!ShieldUsed() && !isInvincible) {
                    other.GetComponent<SecurityGuy>().Catch();

                    GameController.Instance.ScrollController.SetScrollSpeed(0);
                    SetVelocity(Vector2.zero);
                    FreezeVelocity(true, false);

                    playerDead = true;
                    // playerDead is already set, so Crash is told to run its death handling anyway.
                    Crash(tag, null, true);
                }
                break;


            case "Obstacle_Crowd":
                // Landing on the crowd while falling starts swimming; the stay logic then runs at
                // once for the same contact.
                if (!swim) {
                    // if he's falling start softbody behaviour
                    if (GetVelocity().y < 0) {
                        Swim(true);
                    }
                }

                CollisionStay(bodyPart, other);
                break;

            case "BouncingBall":
                if (bodyPart == PlayerCollisionResponder.BodyPart.Feet) {
                    //Jump on the ball
                    Jump(false);
                }
                break;

            case "Obstacle_Cactus":
                // A cactus kills on side or head contact through Crash. Landing on it kills here
                // directly, without the shared death effects in Crash, unless a shield absorbs it.
                if (bodyPart != PlayerCollisionResponder.BodyPart.Feet) {
                    Crash(tag, other);
                }
                else {
                    if (!ShieldUsed()) // Needed so the player doesn't die on the ground after the shield
                    {
                        animator.SetTrigger("TriggerDeathNoWalk");
                        GameController.Instance.ScrollController.SetScrollSpeed(0, true);

                        GameController.Instance.AudioController.PlaySound(SoundClip.Glass);

                        SetVelocityY(0);
                        fallDown = true;

                        playerDead = true;
                        causeOfDeath = tag;
                        StartCoroutine(OpenGameOverPanels());
                    }
                }
                break;

            case "Icicles":
                // Icicles only bump and cost coins; they never kill.
                BumpHead();
                LoseCoins(5);
                break;
        }
    }

    /// <summary>
    /// Uses up one shield layer, removes the power-up and grants invincibility. It returns true so
    /// the caller skips the hit.
    /// </summary>
    private bool ShieldUsed() {
        if (stateSwitcher.HasShieldLayer()) {
            stateSwitcher.DecreaseShieldLayer();
            stateSwitcher.GetPowerup(StateSwitcher.PowerUps.Default, true);
            SetInvincible();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Crowd contact with the body bounces the player elastically, whether alive or dead. Feet on a
    /// scaffold-like obstacle keep walking while the scroll moves.
    /// </summary>
    public override void CollisionStay(PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Feet, Collider2D other = null) {
        if (playerDead) {
            if (other.CompareTag("Obstacle_Crowd") && bodyPart == PlayerCollisionResponder.BodyPart.Body) {
                MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Elastic));
                isSliding = false;
                ElasticEffect(other.transform);
            }
        }
        else if (other.CompareTag("Obstacle_Crowd") && bodyPart == PlayerCollisionResponder.BodyPart.Body) {
            MissionController.instance.SendInfo(new MissionInfo.MissionTouchInfo(MissionInfo.MissionTouchInfo.Target.Elastic));
            isSliding = false;
            ElasticEffect(other.transform);
        }
        else if (other.CompareTag("Obstacle_Walkable") || other.CompareTag("Obstacle_GuitarNeck") || other.CompareTag("Obstacle_PianoKeys")) {
            if (bodyPart == PlayerCollisionResponder.BodyPart.Feet && GameController.Instance.ScrollController.GetScrollSpeed() > 0) {
                OnTopOf(other.gameObject);

                // Special case for PianoKeys
                if (other.gameObject.name.Contains("PianoCollider")) {
                    // If the piano collider's not Head, treat it like a scaffold.
                    switch (bodyPart) {
                        case PlayerCollisionResponder.BodyPart.Feet:
                            // Piano keys give a longer grace of 0.3 s and play a key sound on
                            // every stay call.
                            groundedTimer = .3f; // For late jump buffer

                            if (GetVelocity().y <= JumpPower * 0.75f) {
                                Walk(true);
                            }

                            OnTopOf(other.gameObject);

                            GameController.Instance.AudioController.PlayPianoSound(SoundClip.PianoKey);
                            break;

                        case PlayerCollisionResponder.BodyPart.Head:
                            BumpHead();
                            break;

                        case PlayerCollisionResponder.BodyPart.Body:
                            if (base.tag == "Obstacle_Walkable") {
                                Crash(base.tag, other);
                            }
                            break;
                    }
                }

                if (GetVelocity().y <= JumpPower * 0.75f) {
                    Walk(true);
                }

                // Landing ends the stage slip flag once the slide is over.
                if (!isSliding) {
                    slipFromStage = false;
                }

                //potential to BUG when moveing scaffold to far back in the level
                if (transform.position.x < ScreenInfo.cameraLeft) {
                    if (!isInvincible) {
                        SetInvincible();
                    }

                    Crash(base.tag, other);
                }
            }
        }
    }

    public override void CollisionExit(string tag, PlayerCollisionResponder.BodyPart bodyPart = PlayerCollisionResponder.BodyPart.Feet, Collider2D other = null) {
        // Leaving the crowd ends swimming, and leaving a walkable surface ends walking. Leaving a
        // guitar neck also fades out the scrape.
        switch (tag) {
            case "Obstacle_Crowd":
                Swim(false);
                break;

            case "Obstacle_Walkable":
            case "Obstacle_PianoKeys":
                Walk(false);
                break;

            case "Obstacle_GuitarNeck":
                if (SpriteController.Instance.GetGuitarVariation() == GuitarService.NONE) {
                    GameController.Instance.AudioController.FadeSound(SoundClip.GuitarScrape, 0f, .6f);
                }
                Walk(false);
                break;
        }

    }

    /// <summary>
    /// Pushes the player back up out of the crowd. The base target is 3.5 about 70% of the time,
    /// and otherwise a random value from 3.5 to 5. Example: falling at -10 with target 3.5 gives
    /// bounceBack 5.5. With a deltaTime of 0.02 the lerp factor is 0.2, so the velocity becomes
    /// -6.9. This repeats each contact until the lerp would pass zero, and then bounceBack is set
    /// directly.
    /// </summary>
    void ElasticEffect(Transform other) {
        if (GetVelocity().y <= 0) {
            elasticImpact = Mathf.Abs(GetVelocity().y);

            if (Random.value > 0.7f) {
                elasticTargetY = Random.Range(3.5f, 5.0f);
            }
            else {
                elasticTargetY = 3.5f;
            }

            // bounceback calculation
            float bounceBack = (elasticImpact / 5f) + elasticTargetY;
            float desiredVelocity = Mathf.Lerp(GetVelocity().y, bounceBack, 10 * Time.deltaTime);

            SetVelocityY(desiredVelocity < 0 ? desiredVelocity : bounceBack);
        }

        // Set on every call, even when rising, so a first jump stays possible for a second after
        // crowd contact.
        groundedTimer = 1;
    }
}
