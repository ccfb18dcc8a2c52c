/*
 * Moves a character each physics step, either from player input or, for automatic characters, by
 * steering toward the target held by the cible component on the root object. FixedUpdate probes
 * the ground when asked to. Then, if there is no NavMeshAgent and the character is alive, it reads
 * input, turns the body, and runs Jump and then Move. That order matters because Move reads the
 * velocity_vertical that Jump has just set. The result is applied through a CharacterController, a
 * Rigidbody, or both. With a NavMeshAgent, movement is left to the agent, whose destination
 * navaction refreshes once per second, while Set_Boost adds a speed bonus that Move decays.
 */
using UnityEngine;
using UnityEngine.AI;


public class deplace : MonoBehaviour
{
    /// <summary>
    /// Both are fetched from the root in Start. Start reads inf.iam without a null check, so an
    /// info component must exist under the root.
    /// </summary>
    info inf;
    cible cib;
    /// <summary>
    /// Move places this at the position the character will reach after the current step's
    /// displacement.
    /// </summary>
    public Transform hit_pos;



	[HeaderAttribute("Script")]
	private Animator meca;
    private CharacterController controller;
    private NavMeshAgent nav;
    private Rigidbody rig;
    private SkinnedMeshRenderer skin;
    private AnimatorOverrideController mecaOverrideController;
    public bool automatique = false;

    [HeaderAttribute("BOOST")]
    public bool can_boost = false;
    public ParticleSystem boost_particle;
    public bool limite_move_on_nav_mesh;

    /// <summary>
    /// Three values packed in one vector: x is the live speed, y is the speed that x eases toward
    /// while input is held, and z is only raised by info.setup.
    /// </summary>
    public Vector3 max_speed = new Vector3(0, 10, 10);
    public float speed_rotation = 15;
    public float zone_aggro = 5;
    /// <summary>
    /// x is the live bonus added to speed, y is the value Set_Boost copies into x, and z is the
    /// rate per second at which Move decays x back to zero. While x is non-zero, Move forces
    /// forward input and skips camera-relative facing.
    /// </summary>
    public Vector3 boost = new Vector3(0, 10, 10);

    /// <summary>
    /// Drive values for the current step. Get_Input sets them for players and Move computes them
    /// for automatic characters; they are also sent to the Animator.
    /// </summary>
    public float bh;
    public float bv;

    float bh2;
    float bv2;

    public float Gravity = 9.6f;
    public float Jump_Power = 17;
    public bool auto_walk = false;
    /// <summary>
    /// Vertical speed per second, set in Jump; Move multiplies it by deltaTime before use.
    /// </summary>
    float velocity_vertical;
    bool last_ground;

    /// <summary>
    /// Index into easy.me.inpot for this character's input slot, copied from info in Start.
    /// </summary>
    public int iam;
    public Vector3 directionVector;
    public Vector3 new_velocity;
    /// <summary>
    /// The displacement actually applied each step, smoothed toward new_velocity.
    /// </summary>
    public Vector3 velocity;
   
    Vector3 linearTargetDirection;
    
    public bool can_move = true;

	/// <summary>
	/// Filled by hit_ground only when check_ground is set; hit_forward also eases surfaceNormal.
	/// </summary>
	public Ground ground = new Ground();

    [System.Serializable]
    public class Ground
    {
        public bool check_ground;
        public float hit_ground_distance;
        public bool OnGroud;
        public float last_ground_hit;

        public Vector3 surfaceNormal;
        public LayerMask Layer_Ground;
        public float lerpSpeed = 5;
        /// <summary>
        /// Height above the ground hit beyond which OnGroud becomes false.
        /// </summary>
        public float hit_ground_distance_set_bool = 2;


    }



    /// <summary>
    /// Components are looked up on this object and its children, so any of rig, controller, nav or skin
    /// may stay null and each use is guarded.
    /// </summary>
    void Start()
    {

        if(hit_pos == null)
        {
            // A fresh empty object is created so Move always has a transform to write to.
            hit_pos = new GameObject().transform;
            hit_pos.name = "HIT_Player" + name;

        }


        cib = transform.root.GetComponent<cible>();
        inf = transform.root.GetComponentInChildren<info>();
       
        // An Animator assigned beforehand is kept; otherwise the first one found in children is
        // used.
        if (meca == null && gameObject.GetComponentInChildren<Animator>() != null)
        {
            meca = gameObject.GetComponentInChildren<Animator>();
        }

		//force outside animation 
		if (meca != null && mecaOverrideController != null)
		{
			meca.runtimeAnimatorController = mecaOverrideController;
		}


        if (gameObject.GetComponent<Rigidbody>() != null)
        {
            rig = gameObject.GetComponent<Rigidbody>();
        }
        if (gameObject.GetComponentInChildren<CharacterController>() != null)
        {
            controller = gameObject.GetComponentInChildren<CharacterController>();
        }
       
        if (gameObject.GetComponentInChildren<NavMeshAgent>() != null)
        {
            nav = gameObject.GetComponentInChildren<NavMeshAgent>();
        }
        if (gameObject.GetComponentInChildren<SkinnedMeshRenderer>() != null)
        {
            skin = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        }

        // Bots are always automatic; non-bots keep whatever automatique was set to.
        iam = inf.iam;
        if (inf.bot)
        {
            automatique = true;
        }

        if(nav != null)
        {
            // First call after one second, then every second, so an agent retargets at most once
            // per second.
            InvokeRepeating("navaction", 1, 1);

        }

    }
   

    /// <summary>
    /// Sends the agent toward the target's current position; with no target, the agent keeps its
    /// previous destination.
    /// </summary>
    public void navaction()
    {
        if(cib.Target !=null && nav != null)
        {
            nav.SetDestination(cib.Target.transform.position);
           
        }
        
    }


    private void FixedUpdate()
    {

        if (ground.check_ground)
        {
            hit_ground();
        }

        // Unity's null test on nav means characters with an agent skip all manual motion, and dead
        // characters stop moving.
        if (!nav && !inf.dead)
        {
            // Bots read no input; Move computes their bh and bv.
            if (!inf.bot)
            {
                Get_Input();
            }
            if (!automatique)
            {
                Rotate();
            }

            if(automatique)
            {
                if (cib.Target !=null)
                {
                    lookme(cib.Target);
                }
            }


            Jump();

            Move();

        }
    }
    
    
    
    
    
    public void Get_Input()
    {

        // Three sources are summed without clamping, so 1 from the keyboard plus 1 from the
        // virtual stick gives bh = 2. The inpot vertical value is negated.
        bh = easy.me.inpot[iam].h + ETCInput.GetAxis("Horizontal") + Input.GetAxis("Horizontal");
        bv = -easy.me.inpot[iam].v + ETCInput.GetAxis("Vertical") + Input.GetAxis("Vertical");
        
        

        // Auto walk replaces horizontal input with 1 until easy.me.isfinish is set.
        if (auto_walk && !easy.me.isfinish)
        {
            bh = 1;
        }


    }

    /// <summary>
    /// Only the CharacterController path applies vertical motion. Bots never jump.
    /// </summary>
    public void Jump()
    {
        if (controller != null)
        {
            if (controller.isGrounded)
            {

                // While grounded, only a small downward pull of one step's gravity remains, so
                // falling speed does not build up on the ground.
                velocity_vertical = -Gravity * Time.deltaTime;

                if (!inf.bot && (Input.GetKeyDown(KeyCode.Space) || ETCInput.GetButtonDown("Jump")))
                {
                    velocity_vertical = Jump_Power;
                    if (meca != null)
                    {
                        meca.Play("Jump");
                    }
                }
            }
            else
            {
                // In the air, gravity acts five times harder; with Gravity 9.6 and deltaTime 0.02,
                // each step removes 0.96 from the vertical speed.
                velocity_vertical -= Gravity * Time.deltaTime * 5;
            }

        }

        if (controller != null)
        {
            last_ground = controller.isGrounded;
        }
    }

    

    public void Move()
    {
        
        // Steering: the target's bearing in local space, in degrees, is multiplied by 5 and
        // clamped to [-1, 1]. For example, 10 degrees to the right gives 50, clamped to 1, while
        // 0.1 degrees gives 0.5.
        if (automatique)
        {
                if (cib.Target == null)
                {
                    // With no target, nothing moves this step, not even by gravity.
                    return;
                }
                   
            
            float smoothAngle = 5;
            var localTarget = transform.InverseTransformPoint(cib.Target.transform.position);
            float angle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;
            var finalAngle = Mathf.Clamp(angle * smoothAngle, -1, 1);
            bh = finalAngle;
            bv = 1;
           
        }
        else
        {
            // The character snaps to face the input direction, offset by the camera's yaw. For
            // example, bh 1 and bv 0 give yaw 90, and with a camera yaw of 30 the character faces
            // 120.
            if (boost.x == 0)
            {
                // Zero input is skipped because LookRotation has no direction to face, so the last
                // heading is kept.
                if (Mathf.Abs(bh) + Mathf.Abs(bv) != 0)
                {
                    directionVector = new Vector3(bh, 0, bv);
                    Quaternion direction = Quaternion.LookRotation(directionVector);
                    // Convert Euler into Vector3 to make mathematical operations numerically accessible
                    Vector3 secondRotation = new Vector3(0, Camera.main.gameObject.transform.eulerAngles.y, 0);

                    // Add the Euler angles:
                    var angle = direction.eulerAngles + secondRotation;
                    transform.eulerAngles = angle;
                }
            }

            if (Mathf.Abs(bh2) + Mathf.Abs(bv2) != 0)
            {
                directionVector = new Vector3(bh2, 0, bv2);
                Quaternion direction = Quaternion.LookRotation(directionVector);
                // Convert Euler into Vector3 to make mathematical operations numerically accessible
                Vector3 secondRotation = new Vector3(0, Camera.main.gameObject.transform.eulerAngles.y, 0);

                // Add the Euler angles:
                var angle = direction.eulerAngles + secondRotation;
            }

        }
        //LIMIT
        if (!inf.canmove)
        {
            // Input is zeroed here, and the applied velocity is damped further below.
            bh = 0;
            bv = 0;
        }
        if (inf.bot)
        {
            // A bot closer to its target than zone_aggro stops at once, with speed and input both
            // zeroed.
            if (zone_aggro > cib.target_distance)
            {
                max_speed.x = 0;
                bh = 0;
                bv = 0;
            }
        }

        Vector3 velo = Vector3.zero;
        if (inf.bot)
        {
            // This extra downward offset is added fresh each step and does not accumulate.
            velo.y -= Gravity * Time.deltaTime;
        }

        if (boost.x != 0)
        {
            bv = 1;
        }
        if (Mathf.Abs(bh) + Mathf.Abs(bv) != 0)
        {
            // Each step closes deltaTime × 12 of the gap to the target speed. At 0.02 s that is
            // 24%, so speed goes from 0 toward 10 as 2.4, then about 4.2. Releasing input drops
            // the speed to 0 at once.
            max_speed.x = Mathf.Lerp(max_speed.x, max_speed.y, Time.deltaTime * 12);
        }
        else
        {
            max_speed.x = 0;
        }


        Vector3 velocityDirection = new Vector3(bh, 0, bv);
        velocityDirection = Camera.main.transform.TransformDirection(velocityDirection);
        // Motion is always along transform.forward, and input size only scales the boost term. For
        // example, speed 10, boost 5 and bv 1 give 15 × 0.02 = 0.3 units per step.
        new_velocity = transform.forward * (max_speed.x + boost.x * (Mathf.Abs(bh) + Mathf.Abs(bv))) * Time.deltaTime;
        new_velocity.y = velocity_vertical * Time.deltaTime;


        // A blend factor of deltaTime × 20 (0.4 at 0.02 s) lets velocity catch up with
        // new_velocity within a few steps.
        velocity = Vector3.Lerp(velocity, new_velocity, Time.deltaTime * 20);



        // The vertical part has already been used, so the public field keeps only the horizontal
        // step.
        new_velocity.y = 0;



        // The boost decays linearly; with y 10 and z 10 it lasts one second.
        boost.x = Mathf.MoveTowards(boost.x, 0, Time.deltaTime * boost.z);

        if (!inf.canmove)
        {
            // While movement is blocked, leftover velocity shrinks by a factor of 1.3 every step.
            velocity /= 1.3f;
        }

        // If both a controller and a Rigidbody are present, both paths move the character.
        if (controller != null && can_move)
        {
            controller.Move(velo + velocity);

        }
        if (rig != null && can_move)
        {
            MovePosition(transform.position + velo + velocity);
        }

        hit_pos.position = transform.position + velo + velocity;

        if (meca != null)
        {
            meca.SetFloat("Horizontal", bh);
            meca.SetFloat("Vertical", bv);
        }
    }

    
    /// <summary>
    /// Turns the character from raw input relative to the camera. Horizontal input smaller than 0.3
    /// is treated as a dead zone, and 0.3 comes off toward zero on either side.
    /// </summary>
    void Rotate()
    {
        
        // Raw Unity axes plus ETCInput are used here, without the easy.me.inpot slot that
        // Get_Input adds.
        Vector3 velocityDirection = new Vector3(Input.GetAxisRaw("Horizontal") + ETCInput.GetAxis("Horizontal"), 0, Input.GetAxisRaw("Vertical") + ETCInput.GetAxis("Vertical"));
        if (Mathf.Abs(velocityDirection.x) < 0.3f)
        {
            return;
        }


        // Worked values: an input of 0.8 becomes 0.5, and -0.5 becomes -0.2.
        velocityDirection.x -= 0.3f * Mathf.Sign(velocityDirection.x);


        Vector3 newRotation = transform.forward;
            if (velocityDirection != Vector3.zero)
            {
                // The target direction is kept between calls, so a zero input keeps turning toward
                // the last direction.
                linearTargetDirection = Camera.main.transform.rotation * velocityDirection;
            }

            // The turn per step is deltaTime times speed_rotation, as in lookme.
            newRotation = Vector3.RotateTowards(newRotation, linearTargetDirection, Time.deltaTime * speed_rotation, 1);
            // Flattening the direction keeps the character upright whatever the camera's pitch.
            newRotation.y = 0;
            transform.rotation = Quaternion.LookRotation(newRotation);


        
    }
    /// <summary>
    /// Only when boosting is allowed: this refills boost.x, which Move then decays, and plays the
    /// boost sound through Sonman.me.
    /// </summary>
    public void Set_Boost()
    {
        if (can_boost)
        {
            boost.x = boost.y;

            if (boost_particle != null)
                boost_particle.Emit(3);

            Sonman.me.play_sound(Sonnore.boost, transform.position);
        }
    }
    /// <summary>
    /// The target is flattened to this character's height so only yaw changes. Each step blends
    /// deltaTime × speed_rotation of the way, 0.3 at 15 and 0.02 s.
    /// </summary>
    public void lookme(GameObject target)
    {
        if (target != null)
        {
            Vector3 targetPosition = new Vector3(target.transform.position.x,
                                            this.transform.position.y,
                                            target.transform.position.z);


            Quaternion newRotation = Quaternion.LookRotation(targetPosition - this.transform.position);
            this.transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, Time.deltaTime * speed_rotation);
        }
    }





    



    /// <summary>
    /// Casts 0.5 units forward from 0.35 above the pivot. On a hit, it eases surfaceNormal toward
    /// the surface and returns the object hit; otherwise it returns null.
    /// </summary>
    public GameObject hit_forward()
    {
        RaycastHit hit;
        // One bit set for this object's own layer.
        int layerMask = 1 << gameObject.layer;

        // Invert the mask to collide against every layer except this object's own.
        layerMask = ~layerMask;

        // Does the ray intersect any objects excluding the player layer
        Vector3 pos = transform.position;
        pos.y += 0.35f;

        
        if (Physics.Raycast(pos, transform.forward, out hit, 0.5f, layerMask))
        {
            ground.surfaceNormal = Vector3.Lerp(ground.surfaceNormal, hit.normal, ground.lerpSpeed * Time.deltaTime);

            return hit.collider.gameObject;
        }

        return null;

    }

    /// <summary>
    /// Casts 100 units down from 5 above the pivot against Layer_Ground, so it finds ground up to
    /// 95 units below the feet.
    /// </summary>
    public void hit_ground()
   {

    RaycastHit hit;

        Debug.DrawLine(transform.position + transform.up * 5, transform.position - transform.up * 5, Color.green, 1.0f);


        // The ray starts 5 units up, so that offset is taken off to get the distance from the feet.
        if (Physics.Raycast(transform.position + Vector3.up * 5, Vector3.down, out hit, 100, ground.Layer_Ground))
        {
            ground.hit_ground_distance = hit.distance - 5;

            // For example, a hit distance of 6.5 gives a height of 1.5, which is within the
            // default 2, so the character counts as on the ground.
            if (ground.hit_ground_distance > ground.hit_ground_distance_set_bool)
            {
                ground.OnGroud = false;
            }
            else
            {
                // Normal and timestamp are only refreshed while grounded, so last_ground_hit holds
                // the last time the character was near the ground.
                ground.surfaceNormal = Vector3.Lerp(ground.surfaceNormal, hit.normal, ground.lerpSpeed * Time.deltaTime);
                ground.last_ground_hit = Time.time;
                ground.OnGroud = true;
            }

            

        }
        else
        {
            ground.OnGroud = false;
        }





   }
    /// <summary>
    /// Sets an absolute world yaw, through the Rigidbody when there is one.
    /// </summary>
    void MoveOrientation(float angle)
    {

        Quaternion q = Quaternion.AngleAxis(angle, Vector3.up);
        if (rig != null)
        {
            rig.MoveRotation(q);
        }
        else
        {
            transform.rotation = q;
        }


    }
    /// <summary>
    /// Teleports to worldPos, through Rigidbody.MovePosition when a Rigidbody exists.
    /// </summary>
    void MovePosition(Vector3 worldPos)
    {
        if (rig != null)
        {
            rig.MovePosition(worldPos);
        }
        else
        {
            transform.position = worldPos;
        }
    }

}
