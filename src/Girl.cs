/*
 * Moves the climber by her own height and velocity rather than by physics. Each tap on Climb()
 * sets an upward velocity, and Update pulls it down by gravity. At the top of each jump she clings
 * for a while, then falls until her height reaches zero and she lands. From y = 0 up the world is
 * scrolled through RadishManager instead of moving her. Rapid taps show sweat, which switches to
 * the fatigue power and cling time. Touching a root or a gorilla hands off to GameManager for the
 * continue or death flow.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GirlAnimation))]
public class Girl : MonoBehaviour
{
    [Header("重力加速度")]
    public float gravity = Physics.gravity.y;

    [Header("最大落下速度")]
    public float maxFallSpeed = Physics.gravity.y;

    [Header("一度に登る力")]
    public float power = 5;

    [Header("しがみつき時間")]
    public float withstandTime = 0.5f;

    [Header("疲労中の一度に登る力")]
    public float fatiguePower = 4;

    [Header("疲労中のしがみつき時間")]
    public float fatigueWithstandTime = 0.5f;

    [Header("スクロール速度")]
    public float scrollSpeed = 1;

    [Header("汗が出る条件の連続タップ数")]
    public int sweatCount = 5;

    [Header("汗が出る条件のタップ間隔")]
    public float sweatTime = 0.2f;

    [Header("強制スクロール")]
    public bool useForceScroll = false;

    public Animator hitEffectAnimator;
    public GameObject sweatObject;
    public Transform deadParticle;
    public TransformShaker cameraShaker;
    public ParticleSystem withstandEffect;

    GirlAnimation girlAnimation;

    int climbCount = 0;

    /// <summary>
    /// Maps the base power and this tap's count to the new upward velocity; other code can swap it
    /// through ChangeGetPowerFunc.
    /// </summary>
    Func<float, int, float> getPowerFunc;

    GirlState girlState = GirlState.Stand;
    /// <summary>
    /// Height above the ground in world units, kept apart from the transform because scrolling
    /// moves the world instead of her.
    /// </summary>
    float girlHeight;
    float girlVelocity;
    float maxHeight;
    float withstandTimer = 0;
    float groundHeight = 0;
    float sweatCounter;
    /// <summary>
    /// Starts at the maximum so the first tap never counts as a rapid one.
    /// </summary>
    float sweatTimer = float.MaxValue;

    public GirlAnimation GirlAnimation
    {
        get
        {
            return girlAnimation;
        }
    }

    public GirlState GirlState
    {
        get
        {
            return girlState;
        }
    }

    public float ClimbHeight
    {
        get
        {
            return girlHeight;
        }
    }

    void Awake()
    {
        girlAnimation = GetComponent<GirlAnimation>();
        ResetGetPowerFunc();
    }

    void Start()
    {
        groundHeight = transform.position.y;
        girlAnimation.AnimationPlay("stand");
    }

    void OnTriggerEnter(Collider collider)
    {
        if (girlState == GirlState.Dead || GameManager.Instance.GameState == GameState.Pause)
        {
            return;
        }
        // Roots are matched by component, gorillas only by object name.
        if (collider.gameObject.GetComponent<FibrousRootParent>())
        {
            CollideObstacle(collider.transform.position, false);
        }
        else if (collider.name.Contains("Gorilla"))
        {
            CollideObstacle(collider.transform.position, true);
        }
    }

    void CollideObstacle(Vector3 position, bool isGorilla)
    {
        DisableSweat();
        girlVelocity = 0;
        // Turned off so the same obstacle cannot hit again while the continue or death animation
        // plays.
        GetComponent<Collider>().enabled = false;
        InstantiateHitEffect((transform.position + position) / 2f);
        SoundManager.Instance.PlaySE("Sounds/SE/se_remove");
        if (GameManager.Instance.IsContinuePossible())
        {
            girlState = GirlState.Continue;
            // The continue screen opens only after the "continu" animation ends.
            girlAnimation.AnimationPlay("continu", () => GameManager.Instance.OpenContinue(isGorilla));
        }
        else
        {
            ObstacleDead(isGorilla);
        }
    }

    /// <summary>
    /// 障害物で死んだアニメーションを開始する
    /// </summary>
    public void ObstacleDead(bool isGorilla)
    {
        girlState = GirlState.Dead;
        Cure();

        girlAnimation.AnimationPlay("flip", () =>
        {
            SoundManager.Instance.PlaySE("Sounds/SE/se_jkLanding");
            GameManager.Instance.FailedObstacle(isGorilla);
            deadParticle.gameObject.SetActive(true);
            cameraShaker.Shake();
            girlAnimation.gameObject.SetActive(false);
        });
        // GirlDead runs at once, while FailedObstacle and the death effects wait for the "flip"
        // animation to end.
        GameManager.Instance.GirlDead();
    }

    /// <summary>
    /// 落下で失敗した時の演出を行う
    /// </summary>
    public void FallFailed()
    {
        girlState = GirlState.Dead;
        GetComponent<Collider>().enabled = false;

        deadParticle.position = transform.position;
        deadParticle.SetLocalEulerAnglesZ(0);
        deadParticle.gameObject.SetActive(true);
        cameraShaker.Shake();

        Cure();

        SoundManager.Instance.PlaySE("Sounds/SE/se_jkLanding");
    }

    void InstantiateHitEffect(Vector3 position)
    {
        // Reuses the one existing effect object, moving and retriggering it on each hit.
        hitEffectAnimator.gameObject.SetActive(true);
        hitEffectAnimator.SetTrigger("Begin");
        hitEffectAnimator.transform.position = position;
    }

    /// <summary>
    /// パワーを取得する関数を初期値に戻す
    /// </summary>
    public void ResetGetPowerFunc()
    {
        // With the default the tap count is ignored: power 5 gives velocity 5 on every tap.
        ChangeGetPowerFunc((p, c) => p);
    }

    /// <summary>
    /// パワーを取得する関数を変更する
    /// </summary>
    public void ChangeGetPowerFunc(Func<float, int, float> nextFunc)
    {
        getPowerFunc = nextFunc;
    }

    void Update()
    {
        if (girlState == GirlState.GoalGround)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // On the goal ground, a tap whose MagnitudeNotSqrt distance from her is under 2.25
                // plays the happy jump.
                if ((transform.position.ToVector2() - Camera.main.ScreenToWorldPoint(Input.mousePosition).ToVector2()).MagnitudeNotSqrt() < 2.25f)
                {
                    girlAnimation.JumpAnimation();
                }
            }
        }

        // The timer stops once it passes sweatTime, since Climb() only checks whether it is still
        // within sweatTime.
        if (sweatTimer <= sweatTime)
        {
            sweatTimer += Time.deltaTime;
        }

        // Physics runs only off the ground; a tap from Stand leaves height 0 this frame, the Climb
        // call below lifts it, and gravity applies from the next frame.
        if (girlHeight > 0)
        {
            switch (girlState)
            {
                case GirlState.Fall:
                case GirlState.Climb:
                    float previousVelocity = girlVelocity;
                    girlVelocity = Mathf.Max(maxFallSpeed, girlVelocity + gravity * Time.deltaTime);
                    // The velocity turning from positive to non-positive marks the top of the
                    // jump; fatigue clinging wins while sweat shows, and a zero cling time drops
                    // her straight into the fall.
                    if (previousVelocity > 0 && 0 >= girlVelocity)
                    {
                        if (sweatObject.activeSelf && fatigueWithstandTime > 0)
                        {
                            girlState = GirlState.FatigueWithstand;
                            BeginWithstand();
                        }
                        else if (withstandTime > 0)
                        {
                            girlState = GirlState.Withstand;
                            BeginWithstand();
                        }
                        else
                        {
                            DisableSweat();
                            girlState = GirlState.Fall;
                            girlAnimation.AnimationPlay("down");
                        }
                    }
                    break;
                case GirlState.Withstand:
                    withstandTimer += Time.deltaTime;
                    if (withstandTimer >= withstandTime)
                    {
                        EndWithstand();
                    }
                    break;
                case GirlState.FatigueWithstand:
                    withstandTimer += Time.deltaTime;
                    if (withstandTimer >= fatigueWithstandTime)
                    {
                        EndWithstand();
                    }
                    break;
            }

        }
        if (useForceScroll)
        {
            RadishManager.Instance.Scroll(scrollSpeed * Time.deltaTime);
            // Under forced scroll the world moves by scrollSpeed each frame, so her height drops
            // by the same amount: velocity 3 and scrollSpeed 1 over 0.1 s gives +0.2.
            Climb((girlVelocity - scrollSpeed) * Time.deltaTime);
        }
        else
        {
            Climb(girlVelocity * Time.deltaTime);
        }
    }

    void BeginWithstand()
    {
        withstandTimer = 0;
        // Velocity is zeroed so she hangs still until the timer runs out or the next tap.
        girlVelocity = 0;
        girlAnimation.AnimationPlay("abide");
        SoundManager.Instance.PlaySE("Sounds/SE/se_noboruBa");
        withstandEffect.Play();
    }

    void EndWithstand()
    {
        DisableSweat();
        girlState = GirlState.Fall;
        girlAnimation.AnimationPlay("down");
    }

    public void Climb()
    {
        // Taps are ignored when she is dead, at the goal or waiting on continue; the first tap
        // after a continue also starts the gorilla.
        switch (girlState)
        {
            case GirlState.Dead:
            case GirlState.Goal:
            case GirlState.GoalGround:
            case GirlState.Continue:
                return;
            case GirlState.ReStart:
                RadishManager.Instance.BeginGorilla();
                break;
        }

        // Any other state, including clinging and falling, becomes a fresh climb.
        girlState = GirlState.Climb;

        // Sweat is read before this tap is counted, so the tap that turns sweat on still uses the
        // normal power.
        if (sweatObject.activeSelf)
        {
            // The count is raised before the call, so the first tap passes 1.
            girlVelocity = getPowerFunc(fatiguePower, ++climbCount);
        }
        else
        {
            girlVelocity = getPowerFunc(power, ++climbCount);

        }

        girlAnimation.AnimationPlay("climb", 1);
        SoundManager.Instance.PlaySE("Sounds/SE/se_noboru");

        if (!sweatObject.activeSelf)
        {
            // With sweatCount 5 and sweatTime 0.2, a tap after a pause resets the counter to 0;
            // five more taps, each within 0.2 s of the last, bring it to 5 and show the sweat.
            if (sweatTimer <= sweatTime)
            {
                sweatCounter++;
                if (sweatCounter >= sweatCount)
                {
                    sweatObject.SetActive(true);
                }
            }
            else
            {
                sweatCounter = 0;
            }
        }
        sweatTimer = 0f;
    }

    void DisableSweat()
    {
        sweatCounter = 0;
        sweatObject.SetActive(false);
    }

    /// <summary>
    /// 登る。
    /// 高さに値を足す以外に、もし 0 になったら立ち上がる処理や地面の位置更新なども行う。
    /// </summary>
    void Climb(float velocity)
    {
        girlHeight += velocity;
        if (girlHeight > maxHeight)
        {
            maxHeight = girlHeight;
        }

        switch (girlState)
        {
            case GirlState.Climb:
                if (useForceScroll)
                {
                    transform.AddPositionY(velocity);
                }
                else
                {
                    // Below y = 0 she moves on screen; from there up the world scrolls instead,
                    // keeping her at that height.
                    if (transform.position.y >= 0)
                    {
                        RadishManager.Instance.Scroll(velocity);
                    }
                    else
                    {
                        transform.AddPositionY(velocity);
                    }
                }
                break;
            case GirlState.Fall:
                if (girlHeight > 0)
                {
                    transform.AddPositionY(velocity);
                }
                else
                {
                    girlState = GirlState.Stand;
                    girlHeight = 0;
                    girlVelocity = 0;
                    // Landing puts her back at the starting y shifted down by the total scroll,
                    // where the ground now sits.
                    transform.SetPositionY(groundHeight - RadishManager.Instance.TotalScrollHeight);
                    girlAnimation.LandAnimation();
                }
                break;
        }
    }

    public void Goal(Action callback)
    {
        GetComponent<Collider>().enabled = false;
        girlState = GirlState.Goal;
        // With zero velocity and the Goal state, Update no longer moves her; GoalGround is set
        // only when the goal animation finishes.
        girlVelocity = 0;

        girlAnimation.Goal(() =>
        {
            girlState = GirlState.GoalGround;
            callback();
        });
        Cure();
    }

    public void Cure()
    {
        DisableSweat();

        transform.FindAllChildComponent<StatusAilment>(s => s.End());
    }

    public void Continue(Action callback)
    {
        girlAnimation.AnimationPlay("return", () =>
        {
            callback();
            // The collider comes back only after the return animation and the callback; ReStart
            // then waits for the next tap.
            GetComponent<Collider>().enabled = true;
            girlAnimation.AnimationPlay("abide");
            girlState = GirlState.ReStart;
            SoundManager.Instance.PlaySE("Sounds/SE/se_noboruBa");
        });
    }

    public void NextAnimation()
    {
        girlAnimation.NextAnimation();
    }
}
