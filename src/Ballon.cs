/*
 * Moves the game ball: simulatePath turns the current aim into a list of points, with optional
 * gravity, bounce reflection and curve offsets, and FixedUpdate steers the rigidbody along them
 * until the last point, after which gravity takes over. A character touching the ball takes
 * possession, and the ball is then pulled just ahead of that character instead. Trigger contacts
 * relaunch the ball through Shoot, update the two scores, or hand play to FootBall_Team and sport.
 * restart freezes play and schedules goreadytrue, and both restart and Reset return the ball to
 * the pose Start recorded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Linq;
public class Ballon : MonoBehaviour {
    public float wait_for_start;

    public bool debug;
    public Collider collide;
    public Collider Last_Collide;
    public GameObject follow;
    public Vector3 off;
    /// <summary>
    /// When false, FixedUpdate does nothing; restart clears it and goreadytrue sets it again after
    /// wait_for_start seconds.
    /// </summary>
    public bool ready;

    public float speed = 5;
    /// <summary>
    /// Sets how many path points ahead FixedUpdate aims (truncated to an int) and also multiplies
    /// the steering speed.
    /// </summary>
    public float boost = 1;
    public int segmentCount = 20;
    public float segmentScale = 1;
    /// <summary>
    /// Path points built by simulatePath; segments[0] is the ball position at build time, and
    /// FixedUpdate steers along this array.
    /// </summary>
    public Vector3[] segments = new Vector3[0];

    public Vector3 velo;
    public Vector3 Gravity;
    /// <summary>
    /// True while the ball steers along segments; when it is false and ready is set, FixedUpdate
    /// turns gravity on.
    /// </summary>
    public bool follower = true;
    [HideInInspector]
    public Rigidbody rig;

    public Text T1;
    public Text T2;
    public int Last_hit;

    public GameObject Image_But;
    public AudioSource Son_Hit;
    public AudioSource Son_Shoot;
    public AudioSource Son_Goal;

    public GameObject bot;

    private Vector3 start_pos;
    private Quaternion start_rot;
    public float start_boost;
    public float angle1;
    public float angle2;

    public GameObject Instance_on_Shoot;
    public UnityEvent action_shoot;
    public UnityEvent action_resest;
    public Vector3 direction;
    public AnimationCurve CurveX;
    public AnimationCurve CurveY;
    public AnimationCurve CurveZ;
    public Collider b1;
    public Collider b2;
    [HideInInspector]
    public int scor1;
    [HideInInspector]
    public int scor2;
    public GameObject instance_When_Goal;
    public Vector3 avgnormal;

    [Space]
    [Header("TRAJECToire")]
    public LayerMask layer;
    public LineRenderer sightLine;
    public bool use_gravity;
    public bool use_Curve;
    /// <summary>
    /// Only points produced before the raycast hits exceed this count go to sightLine; segments
    /// itself keeps all of them.
    /// </summary>
    public int Max_Collide;
    public Collider _HitObject;
    public Vector3 hit_point;
    public int FollowPath;
    public Transform lookat;
    public Vector3 offset_rotation;
    public GameObject Last_Player_Shoot;
    public ParticleSystem partile;
    /// <summary>
    /// Steps out from the ball along direction, and each step takes segmentScale divided by the
    /// current speed, so without gravity every step is exactly segmentScale long: segmentScale 1
    /// and segmentCount 20 give 19 one-unit steps. segmentCount must be at least 1 because
    /// segments[0] is always written.
    /// </summary>
    public void simulatePath() {
        float distance = Vector3.Distance(transform.position, lookat.transform.position);
        if (debug) {
            Debug.Log("Seg" + segmentCount);
        }
        segments = new Vector3[segmentCount];
        segments[0] = transform.position;
        // Its magnitude does not set the step length but does set segTime, so with gravity a
        // slower start bends the path more per step.
        Vector3 segVelocity = direction * speed * Time.deltaTime;
        int bounces = 0;
        List<Vector3> line_points = new List<Vector3>();
        Vector3 acceleration = Gravity;
        for (int i = 1; i < segmentCount; i++) {
            float segTime = (segVelocity.sqrMagnitude != 0) ? segmentScale / segVelocity.magnitude : 0;
            if (!use_gravity) {
                acceleration = Vector3.zero;
            }
            segVelocity = segVelocity + acceleration * segTime;
            RaycastHit hit;
            // Casts only one step ahead against layer, so only surfaces within the next
            // segmentScale count as a bounce.
            if (Physics.Raycast(segments[i - 1], segVelocity, out hit, segmentScale, layer)) {
                _HitObject = hit.collider;
                bounces++;
                hit_point = hit.point;
                segments[i] = segments[i - 1] + segVelocity.normalized * hit.distance;
                if (use_Curve) {
                    // Fraction of the path done, as for the other points.
                    float p = 1f / segmentCount * i;
                    segments[i].x += CurveX.Evaluate(p);
                    segments[i].y += CurveY.Evaluate(p);
                    segments[i].z += CurveZ.Evaluate(p);
                }
                // No point lies below y 0.25 or above 150, and the next step starts from the
                // clamped point.
                segments[i].y = Mathf.Clamp(segments[i].y, 0.25f, 150);
                if (bounces <= Max_Collide) {
                    line_points.Add(segments[i]);
                }
                // Takes back the part of the gravity change that belongs to the rest of the step,
                // then mirrors the velocity about the surface normal so the next step leaves the
                // surface.
                segVelocity = segVelocity - acceleration * (segmentScale - hit.distance) / segVelocity.magnitude;
                segVelocity = Vector3.Reflect(segVelocity, hit.normal);
            } else {
                 segments[i] = segments[i - 1] + segVelocity * segTime;
                if (use_Curve) {
                    // Curves are read at i over segmentCount, so step 10 of 20 reads them at 0.5;
                    // later steps start from the offset point, so offsets add up along the path.
                    float p = 1f / segmentCount * i;
                    segments[i].x += CurveX.Evaluate(p);
                    segments[i].y += CurveY.Evaluate(p);
                    segments[i].z += CurveZ.Evaluate(p);
                }
                segments[i].y = Mathf.Clamp(segments[i].y, 0.25f, 150);
                if (bounces <= Max_Collide) {
                    line_points.Add(segments[i]);
                }
            }
        }
        // segments[0] is not drawn, so the line starts at the first simulated point.
        if (sightLine != null) {
            sightLine.SetVertexCount(line_points.Count);
            for (int i = 0; i < line_points.Count; i++) {
                sightLine.SetPosition(i, line_points[i]);
            }
        }

    }
    /// <summary>
    /// Aims straight at lookat, without offset_rotation, and rebuilds the path without launching
    /// the ball.
    /// </summary>
    public void try_trajectoire() {
        transform.LookAt(lookat.transform.position);
        direction = transform.forward;
        simulatePath();
    }
    void Awake() {
        rig = gameObject.GetComponent<Rigidbody>();
        // Cached for secure_collider, which turns collisions back on between this collider and
        // Last_Collide.
        collide = gameObject.GetComponent<SphereCollider>();

    }
    IEnumerator Start() {
        // The pose saved here is where restart and Reset put the ball back.
        start_pos = transform.position;
        start_rot = transform.rotation;
        direction = transform.forward;
        yield return new WaitForSeconds(wait_for_start);
    }
    /// <summary>
    /// Launches the ball: follower, ready and a non-kinematic body make the next FixedUpdate steer
    /// it without gravity along the new path.
    /// </summary>
    public void Shoot() {
        Debug.Log("BALL SHOOT");
        if (Son_Shoot != null) {
            // Pitch between 0.9 and 1.1 and volume between 0.6 and 0.8 vary each shot sound.
            Son_Shoot.pitch = Random.Range(0.9f, 1.1f);
            Son_Shoot.volume = Random.Range(0.6f, 0.8f);
            Son_Shoot.Play();
        }
        follower = true;
        ready = true;
        rig.isKinematic = false;
        if (Instance_on_Shoot != null) {
            Instantiate(Instance_on_Shoot, transform.position, Quaternion.identity);
        }
        action_shoot.Invoke();

        // direction must be read after LookAt, and simulatePath reads direction, so these three
        // steps must stay in this order.
        transform.LookAt(lookat.transform.position + offset_rotation);
        direction = transform.forward;
        simulatePath();
    }
    public void Update() {
        if (!ready) {
            return;
        }
    }
    public void Pass() {

    }
    /// <summary>
    /// Only when the ball has no holder does this turn collisions back on between the ball and
    /// Last_Collide and forget that collider; with a holder it does nothing.
    /// </summary>
    public void secure_collider() {
        if (follow == null) {
            if (Last_Collide != null) {
                Physics.IgnoreCollision(collide, Last_Collide, false);
                Last_Collide = null;
            }
        }
    }
    void FixedUpdate() {
        if (!ready) {
            return;
        }
        // Signed horizontal bearing of b1 in degrees from the ball's forward, from -180 to 180 and
        // positive to the right; a local position of (1, 0, 1) gives 45.
        Vector3 local = transform.InverseTransformPoint(b1.transform.position);
        angle1 = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;

        local = transform.InverseTransformPoint(b2.transform.position);
        angle2 = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
        if (follow != null) {
            // Because follower is cleared here, the else branch below turns gravity back on in the
            // same step.
            follower = false;
            rig.useGravity = false;
            Vector3 dif = follow.gameObject.transform.position - transform.position;
            // Aims at a point 0.75 ahead of the holder along its forward and 0.25 up.
            dif += follow.gameObject.transform.forward * 0.75f + new Vector3(0, 0.25f, 0);
            Vector3 velo = dif * Time.deltaTime * speed;
            // Each step moves 85 percent of the way from the current velocity to the pull.
            rig.velocity = Vector3.Lerp(rig.velocity, velo, 0.85f);
        }
        if (follower) {
            rig.useGravity = false;
            // Points farther than 1000 never win, which leaves nearest at 0.
            float best = 1000;
            Vector3 m_p = transform.position;
            int index = 0;
            int nearest = 0;
            foreach (Vector3 p in segments) {
                float d = Vector3.Distance(p, m_p);
                if (d < best) {
                    best = d;
                    nearest = index;
                }
                index++;
            }
            // Within 0.25 of the last point the ball stops steering, and the next step turns
            // gravity on.
            if (segments.Length != 0 && Vector3.Distance(transform.position, segments[segments.Length - 1]) < 0.25f) {
                follower = false;
            }
            else if (nearest + boost < segments.Length) {
                Vector3 block = segments[nearest + (int)boost];
                Vector3 velo = block - transform.position;
                velo = velo.normalized;
                // The speed is speed times boost times Time.deltaTime, so 35, 1 and 0.02 give 0.7
                // units per second.
                rig.velocity = velo * Time.deltaTime * speed * boost;
                if (debug) {
                    Debug.Log("Try Move ");
                }
            }
        }
        else {
            rig.useGravity = true;
        }
    }
    /// <summary>
    /// Runs after a goal tag. A score of exactly 10 on either side ends the match, and scor1 at 10
    /// marks a win. Otherwise the ball, labels, Fast_Replace objects and team are reset, and
    /// restart schedules play to resume.
    /// </summary>
    public void Reset() {

        if (scor1 == 10 || scor2 == 10) {
            if (scor1 == 10) {
                easy.me.youwin = true;
            }
            easy.me.finish("fun");
        } else {
            transform.position = start_pos;
            transform.rotation = start_rot;
            // Stays kinematic until the next Shoot clears it.
            rig.isKinematic = true;
            rig.velocity = Vector3.zero;
            rig.angularVelocity = Vector3.zero;
            action_resest.Invoke();
            Son_Goal.Play();
            Image_But.SetActive(true);
            // Hides Image_But again after 0.5 seconds.
            Invoke("after", 0.5f);
            T1.text = scor1.ToString();
            T2.text = scor2.ToString();
            restart();
            rig.mass = 1;
            Fast_Replace[] all = FindObjectsOfType<Fast_Replace>();
            foreach (Fast_Replace fa in all) {
                fa.Replace();
            }
            FindObjectOfType<FootBall_Team>().reset();
        }
    }
    public void after() {
        Image_But.SetActive(false);
    }
    /// <summary>
    /// Freezes the ball at its start pose with no holder and schedules goreadytrue after
    /// wait_for_start seconds; isKinematic is left as it is.
    /// </summary>
    public void restart() {
        transform.position = start_pos;
        transform.rotation = start_rot;
        rig.velocity = Vector3.zero;
        rig.angularVelocity = Vector3.zero;
        rig.useGravity = false;
        follower = false;
        direction = transform.forward;
        ready = false;
        follow = null;
        Invoke("goreadytrue", wait_for_start);
    }
    public void goreadytrue() {
        ready = true;
    }

    /// <summary>
    /// Every condition is a separate if, so one collider can match several of them.
    /// </summary>
    public void OnTriggerEnter(Collider Other) {
        Debug.Log(Other.tag + "BALL OnTriggerEnter  " + Other.name);
        if (Other.transform.root.tag == "Player") {
            Debug.Log("ASS");
            speed = 35;
            // A touch from the Player side relaunches the ball at speed 35 toward x -2 and height
            // 1.5, with z random within 0.75; the GameController case below mirrors this toward x
            // 2.
            lookat.transform.position = new Vector3(-2, 1.5f, Random.Range(-0.75f,0.75f));
            rig.velocity = Vector3.zero;
            Shoot();
        }
        if (Other.transform.root.tag == "GameController") {
            Debug.Log("ACCC");
            speed = 35;
            lookat.transform.position = new Vector3(2, 1.5f, Random.Range(-0.75f, 0.75f));
            rig.velocity = Vector3.zero;
            Shoot();
        }
        if (Other.transform.name == "ZonePlayer") {
            // ZonePlayer scores for side 2 and ZoneBot for side 1; both call restart directly, so
            // the end-of-match check in Reset does not run.
            scor2++;
            T1.text = scor1.ToString();
            T2.text = scor2.ToString();
            lookat.transform.position = new Vector3(-1.5f,0,-0.5f) ;
            speed = 25;
            easy.me.score += 10;
            restart();
        }
        if (Other.transform.name == "ZoneBot") {
            scor1++;
            T1.text = scor1.ToString();
            T2.text = scor2.ToString();
            easy.me.score += 10;
            lookat.transform.position = new Vector3(-1.5f, 0, -0.5f);
            speed = 25;
            restart();
            
        }
        // Everything below runs only while FootBall_Team.me exists and is in the Runne state; the
        // zone handling above runs regardless.
        if (FootBall_Team.me == null) {
            return;
        }
        if (FootBall_Team.me.ff != foot.Runne) {
            return;
        }

        if (Other.name == "TOUCHE") {
            FootBall_Team.me.intouche();
        }
        if (Other.name == "Corner1") {
            // Corner1 gives a goal kick when the last hit came from a Player and a corner
            // otherwise; Corner2 mirrors this with GameController.
            if (FootBall_Team.me.Last_Hit.tag == "Player") {
                FootBall_Team.me.SixMetre();
            }
            else {
                FootBall_Team.me.incorner();
            }
        }
        if (Other.name == "Corner2") {
            if (FootBall_Team.me.Last_Hit.tag == "GameController") {
                FootBall_Team.me.SixMetre();
            }
            else {
                FootBall_Team.me.incorner();
            }
        }

        // Goal1 counts for side 2 and Goal2 for side 1; the score rises before Reset, so its end
        // check sees the new value.
        if (Other.transform.tag == "Goal1" ) {
            if (instance_When_Goal != null) {
                Instantiate(instance_When_Goal, transform.position, transform.rotation);
            }
            scor2++;
            Reset();
            easy.me.score += Random.Range(1000,2500);
            FootBall_Team.me.but();
        }
        if (Other.transform.tag == "Goal2") {

            if (instance_When_Goal != null) {
                Instantiate(instance_When_Goal, transform.position, transform.rotation);
            }
            scor1++;
            
            Reset();
            easy.me.score += Random.Range(1000, 2500);
            FootBall_Team.me.but();
        }
        if (Other.tag == "but") {
            if (follow == null) {
                sport.me.but(Other.name);
            }
            if (follow != null) {
                Vector3 hg = follow.transform.position;
                // A carried ball counts only while the holder's z is strictly between -2 and 2.
                if (hg.z < 2) {
                    if (follow.transform.position.z > -2) {
                        sport.me.but(Other.name);
                    }
                }
            }
        }
        if (Other.tag == "out") {
            sport.me.resest();
        }
        // The first character to touch a free ball takes it. A holder loses the ball only to a
        // character of another team, and a new holder on team 0 also becomes sport.me.pp.
        if (Other.transform.gameObject.GetComponent<Basic_anim>() != null) {
            if (follow == null) {
                follow = Other.gameObject;
                sport.me.controler = Other.transform.gameObject.GetComponent<Basic_anim>();
            } else {
                if (follow.gameObject.GetComponent<Basic_anim>().team != Other.transform.gameObject.GetComponent<Basic_anim>().team) {
                    follow = Other.gameObject;
                    sport.me.controler = Other.transform.gameObject.GetComponent<Basic_anim>();
                    if (follow.gameObject.GetComponent<Basic_anim>().team == 0) {
                        sport.me.pp = follow.gameObject.GetComponent<Basic_anim>();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the hit sound with the same random pitch and volume ranges as Shoot.
    /// </summary>
    public void OnCollisionEnter(Collision Other) {
        Debug.Log("OnCollisionEnter");
        if (Son_Hit != null) {
            Son_Hit.pitch = Random.Range(0.9f, 1.1f);
            Son_Hit.volume = Random.Range(0.6f, 0.8f);
            Son_Hit.Play();
        }
    }
}
