/*
 * Runs an enemy soldier as a state machine whose state is the current Anim, a fixed set of
 * animation descriptors compared by Id. Each frame Update refreshes line of sight to the player, a
 * danger level clamped to 0–30, facing and the on-screen indicator. It then picks the next Anim
 * from danger thresholds, state timers and random AI weights. Assigning CurrentClip crossfades the
 * animation and sets the speed of the splineMove path follower. UpdateFiring spawns bullets while
 * a fire Anim is current, and player shots and damage raise danger until a death clip stops the
 * loop.
 */
using UnityEngine;
using SWS;
using System;

/// <summary>
/// Describes one animation state: the clip name, whether the enemy is alive in it, its stance, its
/// path speed, whether it turns toward the player, and its crossfade length. The constructor is
/// private, so the static fields are the only instances.
/// </summary>
public class Anim
{
    public enum Stance { Stand, Squat, Lay}

    public static readonly Anim IDLE = new Anim("IDLE", true, Stance.Stand, 0f, false, 0.5f);
    /// <summary>
    /// Run (3) and Walk (1) are the only entries with a nonzero MoveSpeed, so they are the only
    /// states in which CrossFadeAnim resumes the path follower; every other state pauses it.
    /// </summary>
    public static readonly Anim Run = new Anim("Run", true, Stance.Stand, 3.0f, false, 0.5f);
    public static readonly Anim Walk = new Anim("Walking", true, Stance.Stand, 1.0f, false, 0.5f);

    public static readonly Anim Standing_Combat = new Anim("Combat_Mode_Standing", true, Stance.Stand, 0f, false, 0.5f);
    /// <summary>
    /// The three fire entries are the only ones with LookAtTarget true, so after a clip change the
    /// enemy turns toward the player only while firing.
    /// </summary>
    public static readonly Anim Standing_Fire = new Anim("Fire_standing", true, Stance.Stand, 0f, true, 0.5f);
    public static readonly Anim Standing_Fire_Belt = new Anim("Fire_Belt", true, Stance.Stand, 0f, true, 0.5f);
    public static readonly Anim Standing_Hit_Front = new Anim("Hit_from_front", true, Stance.Stand, 0f, false, 0.5f);
    public static readonly Anim Standing_Reload = new Anim("Reload_standing", true, Stance.Stand, 0f, false, 0.5f);
    /// <summary>
    /// The death clips have Alive false; once one is current, Update returns at once and the AI
    /// stops.
    /// </summary>
    public static readonly Anim Standing_Die_Back = new Anim("Die_on_back", false, Stance.Stand, 0f, false, 0.5f);
    public static readonly Anim Standing_Die_Belt = new Anim("Die_on_belt", false, Stance.Stand, 0f, false, 0.5f);

    public static readonly Anim Squat_Combat = new Anim("Combat_Mode_Squat", true, Stance.Squat, 0f, false, 0.5f);
    public static readonly Anim Squat_Fire = new Anim("Fire_squat", true, Stance.Squat, 0f, true, 0.5f);
    public static readonly Anim Squat_Looking = new Anim("LookingAround_Squat", true, Stance.Squat, 0f, false, 0.5f);
    public static readonly Anim Squat_Die = new Anim("Squat_Die", false, Stance.Squat, 0f, false, 0.5f);
    public static readonly Anim Squat_Reload = new Anim("Reload_squat", true, Stance.Squat, 0f, false, 0.5f);
    public static readonly Anim Squat_To_Standing = new Anim("From_squat_to_standing", true, Stance.Squat, 0f, false, 0.5f);
    public static readonly Anim Standing_To_Squat = new Anim("From_standing_to_squat", true, Stance.Squat, 0f, false, 0.5f);

    /// <summary>
    /// Used both as the clip name passed to animation.CrossFade and as the only input to equality
    /// and hashing. Every static entry has a distinct Id, so equality by Id here matches identity.
    /// </summary>
    public readonly String Id;
    public readonly bool Alive;
    public readonly Stance MyStance;
    public readonly float MoveSpeed;
    public readonly bool LookAtTarget;
    /// <summary>
    /// Crossfade duration in seconds; every entry uses 0.5.
    /// </summary>
    public readonly float FadeLenght;
    
    private Anim(String id, bool alive, Stance stance, float moveSpeed, bool lookAtTarget, float fadeLenght)
    {
        Id = id;
        Alive = alive;
        MyStance = stance;
        MoveSpeed = moveSpeed;
        LookAtTarget = lookAtTarget;
        FadeLenght = fadeLenght;
    }

    /// <summary>
    /// True for the fire and reload states. OnPlayerShot ignores player shots while this holds, and
    /// OnApplyDamage uses it to choose a small danger increase.
    /// </summary>
    public bool IsAttacking
    {
        get{return Equals(Squat_Fire) || Equals(Standing_Fire) || Equals(Standing_Fire_Belt) || Equals(Squat_Reload) || Equals(Standing_Reload);}
    }
    public override bool Equals(System.Object obj)
    {
        if (obj == null)
        {
            return false;
        }

        Anim a = obj as Anim;
        if ((System.Object)a == null)
        {
            return false;
        }
        return Id.Equals(a.Id);
    }
    
    public bool Equals(Anim p)
    {
        if ((object) p == null)
        {
            return false;
        }
        return Id.Equals(p.Id);
    }

    public override int GetHashCode()
    {  
        return  Id.GetHashCode();
    }
    /// <summary>
    /// The reference check covers two nulls and the same instance; the casts to object keep the
    /// null tests from calling this operator again.
    /// </summary>
    public static bool operator == (Anim a,Anim b)
    {
        if (System.Object.ReferenceEquals(a, b))
        {
            return true;
        }
        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }
        return a.Id.Equals(b.Id);
    }
    public static bool operator != (Anim a,Anim b)
    {
        return !(a == b);
    }
}

public class EnemyView : MonoBehaviour
{

    /// <summary>
    /// Raised once, on the hit that brings HP to zero, with the body part that was hit.
    /// </summary>
    public delegate void OnKilled(EnemyView crime, HumanParts part);

    public event OnKilled OnKilledEvent;

	private GameObject Player;
	private splineMove Mover;
	/// <summary>
	/// Seconds until the next shot may fire; Update counts it down and UpdateFiring fires only once
	/// it is at or below zero, then sets a new random wait.
	/// </summary>
	public float WaitTimeToShot;

	public GameObject Bullet;
	public Transform ShootPoint;
	/// <summary>
	/// Shots fired since the current fire clip was entered; the CurrentClip setter resets it on
	/// entering any fire clip.
	/// </summary>
	public int _ContinousFireOut;
	/// <summary>
	/// Viewport bounds for UpdateIndicator: the indicator shows while the enemy's viewport point is
	/// strictly inside x 0.4–0.6 and y -0.1–0.5, near the horizontal centre and low on screen.
	/// </summary>
	public const float MinX = 0.4f;
	public const float MaxX = 0.6f;

	public const float MinY = -0.1f;
	public const float MaxY = 0.5f;
    [Header("Animations")]
    public float Timer;
    public Anim _CurrentClip = Anim.IDLE;
    /// <summary>
    /// Acts only when the Id changes, so assigning the current clip again keeps its timer and
    /// animation running. IDLE lasts 3–5 s, Walk 10–15 s and Run 5–10 s; every other clip gets
    /// float.MaxValue and ends only when the animation stops playing. For example, Walk to IDLE
    /// might set Timer to 4.2 and pause the mover.
    /// </summary>
    public Anim CurrentClip { get { return _CurrentClip; } private set
    {
        if(_CurrentClip != value)
        {
            _CurrentClip = value;
            float lenght = float.MaxValue;
            if(_CurrentClip.Equals(Anim.IDLE))
            {
                lenght = UnityEngine.Random.Range(3f,5f);
            }else if(_CurrentClip.Equals(Anim.Walk))
            {
                lenght = UnityEngine.Random.Range(10f,15f);   
            }else if(_CurrentClip.Equals(Anim.Run))
            {
                lenght = UnityEngine.Random.Range(5f,10f);   
            }else if(_CurrentClip == Anim.Squat_Fire || _CurrentClip == Anim.Standing_Fire_Belt || _CurrentClip == Anim.Standing_Fire)
            {
                _ContinousFireOut = 0;
            }
            CrossFadeAnim(_CurrentClip.LookAtTarget, lenght, _CurrentClip.MoveSpeed, _CurrentClip.Id, _CurrentClip.FadeLenght);
        }

    } }
    [Header("Player in sight")]
    public bool _PlayerInSight;
    public bool PlayerInSight { get {return _PlayerInSight;} private set { _PlayerInSight = value; } }
    /// <summary>
    /// Backing value for the private Dangerous property; only that property clamps it.
    /// </summary>
    public float _Dangerous;

    [Header("Intelligent properties")]
    public bool CanRun = true;
    public bool CanWalk = true;
    /// <summary>
    /// Chance of squatting on entering combat: the standing branch runs when Random.Range(0,1) is
    /// at least this value, so 0 always stands.
    /// </summary>
    [Range(0f,1f)]public float AiCombat_StandOrSquat = 0.5f;
    /// <summary>
    /// Chance of belt fire over normal fire, tested the same way.
    /// </summary>
    [Range(0f,1f)]public float AiFire_NormalOrBelt = 0.5f;
    /// <summary>
    /// Chance of running, rather than firing, once a hit animation finishes.
    /// </summary>
    [Range(0f,1f)]public float AiRun_AfterHit = 0.5f;
    /// <summary>
    /// Shots in a row before a standing enemy breaks off into a run; 0 turns this off.
    /// </summary>
    [Range(0, 100)]public int AiRun_AfterFireOut = 5;
    public bool RunToFindPlayer = true;

    [Range(0f,1f)]public float Accuracy = 0.5f;
    [Header("Look At Player")]
    public bool LookAtPlayer;

    [Header("Weapons")]
    public int Clip = 10;
    public int ClipSize = 10;
    /// <summary>
    /// Random.Range with ints excludes the maximum, so by default each bullet gets 5 to 19 damage.
    /// </summary>
    public int MinDamage = 5;
    public int MaxDamage = 20;
    public float MinWaitTimeShot = 1;
    public float MaxWaitTimeShot = 5;

    [Header("Health Points")]
    public int HP = 100;

    [Header("Dangerous")]
    public float DangerousToFire = 10;
    public float DangerousToCombat = 7;
    public float DangerousScale = 1;
    /// <summary>
    /// Clamps to 0–30: adding 13 at 25 gives 30, and subtracting below zero gives 0.
    /// </summary>
    private float Dangerous { get{return _Dangerous;} set{ _Dangerous = value < 0f ? 0f : value > 30 ? 30f : value; } }

    [Header("Indicator")]
    public EnemyIndicator Indicator;

    /// <summary>
    /// Finds the object tagged Player and the splineMove on this object; the CurrentClip setter
    /// calls Mover, so no clip may change before this runs.
    /// </summary>
    void Start () 
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        Mover = GetComponent<splineMove>();
        
    }

    void Awake()
    {
        // Subscribes in Awake so shots are counted from the first frame; GameController.Instance
        // must already exist at that point.
        GameController.Instance.OnPlayerShotEvent += OnPlayerShot;
    }
    void OnDestroy()
    {
        // Unsubscribes so the controller no longer calls back into a destroyed enemy.
        GameController.Instance.OnPlayerShotEvent -= OnPlayerShot;
    }
    /// <summary>
    /// Applies a clip's settings: the look flag, the state timer and the mover speed, pausing the
    /// path at zero speed. StopAll stops the other clips on the Animation component.
    /// </summary>
    void CrossFadeAnim(bool lookAtPlayer, float timer, float speed, String Anim, float fadeLenght)
    {
        LookAtPlayer= lookAtPlayer;
        Timer = timer;
        Mover.ChangeSpeed(speed);
        if(speed == 0f)
        {
            Mover.Pause();
        }else
        {
            Mover.Resume();
        }
        animation.CrossFade(Anim,fadeLenght, PlayMode.StopAll);
    }
    
    /// <summary>
    /// Casts a ray from ShootPoint toward the main camera. The player counts as in sight only if
    /// the first collider hit is tagged Player; a miss or anything in between clears the flag.
    /// </summary>
    void UpdateDetectTarget()
    {
        RaycastHit hit;
        Vector3 direction = Camera.main.transform.position - ShootPoint.position;

        if (Physics.Raycast(ShootPoint.position,direction,out hit))
        {
            if (hit.collider != null)
            {
                if (hit.collider.tag.Equals("Player"))
                {
                    PlayerInSight = true;
                    return;
                }
            }
        }
        PlayerInSight = false;
        
    }

    /// <summary>
    /// Danger rises at DangerousScale per second while the player is seen or the game is under
    /// attack, falls five times as fast otherwise, and resets when the player is dead. With scale
    /// 1, sight from zero reaches combat in 7 s and fire in 10 s, while 10 falls below 7 in 0.6 s.
    /// </summary>
    void UpdateDangerous()
    {
        if (GameController.Instance.HP <= 0f)
        {
            Dangerous = 0f;
        }else
        if (PlayerInSight)
        {
            Dangerous += Time.deltaTime * DangerousScale;
        }
        else if (GameController.Instance.UnderAttack)
        {
            Dangerous += Time.deltaTime * DangerousScale;
        }
        else if(Dangerous>0f)
        {
            Dangerous -= Time.deltaTime * DangerousScale * 5f;
        }
    }

    /// <summary>
    /// Adds +4 for a hit with the player in sight, +2 for a miss in sight, +1 for a hit out of
    /// sight and 0.1 otherwise. Three seen hits from zero give 12, past the fire threshold.
    /// </summary>
    void OnPlayerShot(bool hit)
    {
        if (!CurrentClip.IsAttacking)
        {
            if (hit && PlayerInSight)
            {
                Dangerous += 4;
            }
            else if (!hit && PlayerInSight)
            {
                Dangerous += 2;
            }
            else if (hit && !PlayerInSight)
            {
                Dangerous += 1;
            }
            else
            {
                Dangerous += 0.1f;
            }
        }
    }

    void UpdateLookAtPlayer()
    {
        if (LookAtPlayer)
        {
            Vector3 targetPostition = Player.transform.position - transform.position;
            Quaternion newRoatation = Quaternion.LookRotation(targetPostition);
            // Eases toward the player by a fraction of deltaTime times 12 per frame, about 0.2 at
            // 60 fps. The full offset vector is used, so the enemy also pitches up or down.
            transform.rotation = Quaternion.Slerp(transform.rotation, newRoatation, Time.deltaTime * 12f);
        }
    }

    void UpdateFiring()
    {

        if (CurrentClip == Anim.Standing_Fire || CurrentClip == Anim.Standing_Fire_Belt || CurrentClip == Anim.Squat_Fire)
        {
            if (PlayerInSight)
            {
                // Sets the controller's under-attack state, which UpdateDangerous reads to keep
                // danger rising even out of sight.
                GameController.Instance.OnStartUnderAttack();
            }

            if (Clip <= 0)
            {
                // An empty clip switches to the reload of the same stance; the completion branch
                // in Update later refills the clip and resumes fire.
                CurrentClip = CurrentClip == Anim.Squat_Fire ? Anim.Squat_Reload : Anim.Standing_Reload;

            }
            else if (WaitTimeToShot <= 0f)
            {
                _ContinousFireOut++;
                Clip-=1;
                GameObject bullet = (GameObject)Instantiate(Bullet, ShootPoint.transform.position, ShootPoint.transform.rotation);
				if(CurrentClip == Anim.Standing_Fire_Belt)
				{
					// Belt fire draws its wait from a range weighted toward the minimum: with 1
					// and 5 the upper bound is (5 + 3) / 4 = 2, so it fires every 1–2 s instead of
					// 1–5 s.
					WaitTimeToShot = UnityEngine.Random.Range(MinWaitTimeShot, (MaxWaitTimeShot + MinWaitTimeShot*3) / 4);
				
				}else
				{
					WaitTimeToShot = UnityEngine.Random.Range(MinWaitTimeShot, MaxWaitTimeShot);
				}
                bullet.GetComponent<AS_Bullet>().Damage = UnityEngine.Random.Range(MinDamage, MaxDamage);
                float distance = Vector3.Distance(transform.position, Player.transform.position);
                // Within 20 units the bonus falls linearly from +1 at point blank to 0 at 20, so
                // 10 units gives +0.5. Beyond 20 the term is -0.5 up to 100 units and grows past
                // that, reaching -1 at 180.
                float DistancePenalty = 0f;
                if(distance <= 20f)
                {
                    DistancePenalty = 1f - (distance / 20f);
                }else
                {
                    DistancePenalty = -(Mathf.Max(80f,distance - 20f) / 80f) * 0.5f;
                   
                }
                // Example: Accuracy 0.5 at 10 units gives 1.0, and belt fire cuts that to 0.7
                // before clamping to 0–1.
                float finalAccuracy = Accuracy + DistancePenalty;
				if(CurrentClip ==Anim.Standing_Fire_Belt)
				{
					finalAccuracy *=0.7f;
				}
                if(finalAccuracy<0f)
                {
                    finalAccuracy = 0f;
                }else
                if(finalAccuracy>1f)
                {
                    finalAccuracy = 1f;
                }
                bool hit = UnityEngine.Random.Range(0f,1f) < finalAccuracy;
                // A hit aims within 0–0.6 of the player and a miss aims from 0.6 up to 1.5 /
                // (accuracy + 0.2), for example up to 3 at accuracy 0.3. Because accuracy is at
                // most 1, that bound is never below 1.25.
                float offset = hit ? UnityEngine.Random.Range(0f,MaxX) : UnityEngine.Random.Range(MaxX,1.5f/ (finalAccuracy + 0.2f));
                // Each axis gets a random sign; the vertical axis gets the full offset and the
                // horizontal axes get half.
                bullet.transform.LookAt(new Vector3(Player.transform.position.x + offset*0.5f*(RandomBool() ? -1 : 1), Player.transform.position.y + (offset) * (RandomBool() ? -1 : 1), Player.transform.position.z + offset*0.5f*(RandomBool() ? -1 : 1)));

                //Ai_Run_AfterFireOut
                if (CanRun && AiRun_AfterFireOut > 0)
                {
                    // Normal fire breaks off after AiRun_AfterFireOut shots and belt fire after
                    // twice as many, 5 and 10 by default. Either breaks off after the single count
                    // if the player is out of sight.
                    if(CurrentClip == Anim.Standing_Fire && _ContinousFireOut >= AiRun_AfterFireOut)
                    {
                        CurrentClip = Anim.Run;
                    }else
					if(CurrentClip == Anim.Standing_Fire_Belt  && _ContinousFireOut >= AiRun_AfterFireOut*2)
                    {
                        CurrentClip = Anim.Run;
                    }else
					if((CurrentClip == Anim.Standing_Fire || CurrentClip == Anim.Standing_Fire_Belt) && (!PlayerInSight && _ContinousFireOut >= AiRun_AfterFireOut))
                    {
                        CurrentClip = Anim.Run;
                    }
                }
            }
            
        }
    }

    void Update()
    {

        // A death clip has been set, so the enemy does nothing more.
        if(!CurrentClip.Alive)
        {
            return;
        }

        // Sensing runs before any transition so this frame's decisions use current sight and
        // danger.
        UpdateDetectTarget();
        UpdateDangerous();
        UpdateLookAtPlayer();
        UpdateIndicator();

        //OnStart------------------------------------------
        if(Timer>=0f)
        {
            // A float.MaxValue timer stays effectively infinite here, so those clips rely on the
            // animation stopping.
            Timer -= Time.deltaTime;
        }

        if (WaitTimeToShot > 0f)
        {
            WaitTimeToShot-=Time.deltaTime;
        }
        //OnIdle-------------------------------------------
        if(Dangerous >= DangerousToCombat && Dangerous < DangerousToFire)
        {
            // Calm states move into a combat stance once danger reaches the combat band; a Run is
            // interrupted only after its timer has run out.
            if (CurrentClip.Equals(Anim.Walk) || CurrentClip.Equals(Anim.IDLE) || (IsCompletedAnimation() && CurrentClip.Equals(Anim.Run)))
            {
                if (UnityEngine.Random.Range(0f, 1f) >= AiCombat_StandOrSquat)
                {
                    CurrentClip = Anim.Standing_Combat;
                }
                else
                {
                    CurrentClip = Anim.Standing_To_Squat;
                }
            }
        }

        //OnCombat------------------------------------------
        if(Dangerous >= DangerousToCombat && Dangerous < DangerousToFire && CurrentClip.Equals(Anim.Squat_Looking))
        {
            // This chain makes at most one transition per frame, tested in order.
            CurrentClip = Anim.Standing_Combat;
        }else
        if(Dangerous >= DangerousToFire && (CurrentClip.Equals(Anim.Squat_Looking) || CurrentClip.Equals(Anim.Squat_Combat)))
        {
            CurrentClip = Anim.Squat_Fire;
        }else
        if(Dangerous >= DangerousToFire && (CurrentClip.Equals(Anim.Standing_Combat) || CurrentClip.Equals(Anim.Walk) ||
            CurrentClip.Equals(Anim.IDLE) || (IsCompletedAnimation() && CurrentClip.Equals(Anim.Run))))
        {
            // At fire level with the player unseen, the enemy runs or walks to find them instead
            // of firing; only with the player in sight, or with neither movement allowed, does it
            // choose a fire clip.
            if (!PlayerInSight && CanRun)
            {
                CurrentClip = Anim.Run;
            }else if(!PlayerInSight && CanWalk)
            {
                CurrentClip = Anim.Walk;
            }else
            if (UnityEngine.Random.Range(0f, 1f) >= AiFire_NormalOrBelt)
            {
                CurrentClip = Anim.Standing_Fire;
            }
            else
            {
                CurrentClip = Anim.Standing_Fire_Belt;
            }
        }else if(Dangerous < DangerousToFire && (CurrentClip.Equals(Anim.Standing_Fire) || CurrentClip.Equals(Anim.Standing_Fire_Belt)))
        {
            // Fire clips fall back to the combat clip of the same stance once danger drops below
            // fire level.
            CurrentClip = Anim.Standing_Combat;
        }else
        if(Dangerous < DangerousToFire && CurrentClip.Equals(Anim.Squat_Fire))
        {
            CurrentClip = Anim.Squat_Combat;
        }else
        //OnExitingCombat-------------------------------
        if(Dangerous < DangerousToCombat && CurrentClip == Anim.Squat_Combat)
        {
            // Random.Range with ints returns 0 or 1 here, an even choice.
            switch(UnityEngine.Random.Range(0, 2))
            {
            case 0:
                CurrentClip = Anim.Squat_Looking;
                break;
            case 1:
                CurrentClip = Anim.Squat_To_Standing;
                break;
                
            }
        }else
        if(CanWalk && Dangerous < DangerousToCombat && CurrentClip.Equals(Anim.Standing_Combat))
        {
            CurrentClip = Anim.Walk;
        }else if(IsCompletedAnimation() && CurrentClip.Equals(Anim.Standing_Hit_Front))
        {
            // After a finished hit animation, the enemy runs with probability AiRun_AfterHit and
            // otherwise fires.
            if (CanRun && UnityEngine.Random.Range(0f, 1f) <= AiRun_AfterHit)
            {
                CurrentClip = Anim.Run;
            }else
            if (UnityEngine.Random.Range(0f, 1f) >= AiFire_NormalOrBelt)
            {
                CurrentClip = Anim.Standing_Fire;
            }
            else
            {
                CurrentClip = Anim.Standing_Fire_Belt;
            }
        }

        // Runs after the transitions, so a fire clip chosen this frame can shoot at once if the
        // wait has elapsed.
        UpdateFiring();

        
        
        // Handles states whose timer ran out or whose animation stopped, after the transitions
        // above.
        if(IsCompletedAnimation())
        {

            if(CurrentClip.Equals(Anim.IDLE) || CurrentClip.Equals(Anim.Standing_Combat))
            {
                int random = UnityEngine.Random.Range(0,2);
                if(CanRun || CanWalk)
                {
                    // With both movements allowed this is an even choice; with only one allowed,
                    // that one is always chosen.
                    CurrentClip = CanWalk && (!CanRun || random!=0) ? Anim.Walk : Anim.Run;
                }else 
                {
                    // With no movement allowed, the enemy alternates between the combat stance and
                    // IDLE.
                    CurrentClip = random != 0 ? Anim.Standing_Combat : Anim.IDLE;
                }
            }else
            if(CurrentClip.Equals(Anim.Walk))
            {
                if(CanRun && UnityEngine.Random.Range(0,2) == 0)
                {
                    CurrentClip = Anim.Run;
                }else
                {
                    CurrentClip = Anim.IDLE;
                }
            }else
            if(CurrentClip.Equals(Anim.Run))
            {
                switch(UnityEngine.Random.Range(0, 2))
                {
                case 0:
                    CurrentClip = Anim.Standing_To_Squat;
                    break;
                case 1:
                    CurrentClip = Anim.IDLE;
                    break;
                }
            }else
            if(CurrentClip.Equals(Anim.Standing_To_Squat))
            {
                // When the squat-down finishes, the squat state is chosen from the current danger
                // band.
                if(Dangerous >= DangerousToFire)
                {
                 CurrentClip = Anim.Squat_Fire;
                }
                else if(Dangerous >= DangerousToCombat && Dangerous < DangerousToFire)
                {
                    CurrentClip = Anim.Squat_Combat;
                }
                else
                {
                    CurrentClip = Anim.Squat_Looking;
                }
            }else
            if(CurrentClip .Equals(Anim.Squat_Looking))
            {
                CurrentClip = Anim.Squat_To_Standing;
            }else
            if(CanWalk && CurrentClip .Equals(Anim.Squat_To_Standing))
            {
                CurrentClip = Anim.Walk;
            }else
            if(CurrentClip .Equals(Anim.Squat_Reload))
            {
                // Refills only when the reload finishes, so an interrupted reload leaves Clip
                // empty.
                Clip = ClipSize;
                CurrentClip = Anim.Squat_Fire;
            }else
            if (CurrentClip.Equals(Anim.Standing_Reload))
            {
                Clip = ClipSize;
                switch(UnityEngine.Random.Range(0,2))
                {
                    case 0:
                        CurrentClip = Anim.Standing_Fire;
                        break;
                    case 1:
                        CurrentClip = Anim.Standing_Fire_Belt;
                        break;
                }
            }else
            {
                // Any other finished clip falls back to IDLE.
                CurrentClip = Anim.IDLE;
            }
        }

        
    }

    bool IsCompletedAnimation()
    {
        // Clips given float.MaxValue complete only when the Animation component stops playing.
        return Timer <= 0f || !animation.isPlaying;
    }


	void UpdateIndicator()
	{
		Vector3 target = Camera.main.WorldToViewportPoint(transform.position);
		// The enter and leave calls run only when visibility changes, once per crossing of the
		// bounds.
		if (target.x < MaxX && target.x > MinX && target.y < MaxY && target.y > MinY)
		{
			if (!Indicator.Visible)
			{
				Indicator.OnEnterTarget();
			}
		}
		else
		if (Indicator.Visible)
		{
			Indicator.OnLeftTarget();
		}

	}

	bool RandomBool()
	{
		return UnityEngine.Random.Range(0,2) == 0;
	}

    public void OnApplyDamage(float damage, Vector3 velocity, float distance, HumanParts part)
    {
        if (HP > 0)
        {
            if (part == HumanParts.Head)
            {
                // Head damage is multiplied by 3.5, crotch and forearm by 0.3, thigh and upper arm
                // by 0.5, and the rest by 1. The result is truncated, so 20 to the head removes 70
                // HP and 5 to a forearm removes 1.
                damage *= 3.5f;
            }
            else if (part == HumanParts.Crotch)
            {
                damage *= 0.3f;
            }
            else if (part == HumanParts.Forearm)
            {
                damage *= 0.3f;
            }
            else if (part == HumanParts.Pelvis)
            {
                damage *= 1;
            }
            else if (part == HumanParts.Spine)
            {
                damage *= 1;
            }
            else if (part == HumanParts.Thigh)
            {
                damage *= 0.5f;
            }
            else if (part == HumanParts.Upperarm)
            {
                damage *= 0.5f;
            }
            HP -= (int)damage;
            // The HP > 0 guard above means the death handling runs only once.
            if (HP <= 0)
            {
                // The death clip follows the current stance; its Alive false stops Update from the
                // next frame.
                CurrentClip = CurrentClip.MyStance == Anim.Stance.Stand ? Anim.Standing_Die_Back : Anim.Squat_Die;
                OnKilledEvent(this, part);
                PrepaireForDestroy();
            }
            else
            {
                // A standing enemy flinches unless it is already flinching; a squatting enemy
                // keeps its clip.
                if(CurrentClip.MyStance == Anim.Stance.Stand && CurrentClip != Anim.Standing_Hit_Front)
                {
                    CurrentClip = Anim.Standing_Hit_Front;
                }
                // A standing enemy is now flinching, so it always gets the large bump, 13 by
                // default, which alone passes the fire threshold. Only squat fire or squat reload
                // get +1.
                if (!CurrentClip.IsAttacking)
                {
                    Dangerous += DangerousToFire * 1.3f;
                }
                else
                {
                    Dangerous += 1;
                }

            }
        }
    }


    void PrepaireForDestroy()
    {
        // Hides the indicator and disables every child collider so the body no longer blocks rays
        // or takes hits, then destroys it after 7 s to leave time for the death clip.
        Indicator.gameObject.SetActive(false);
        foreach(Collider col in GetComponentsInChildren<Collider>())
        {
            col.enabled = false;
        }
        Destroy(gameObject, 7f);
    }
}
