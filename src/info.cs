/*
 * Holds a unit's team, stats and life, and turns incoming damage into hits and death. Start adds
 * the unit to the easy.me lists, which OnDisable undoes, and spawns its optional canvas and skill.
 * It then caches sibling components and waits a frame before running setup, attaching a weapon,
 * and setting layer and tag by team. Every damage entry point ends in Hit, which adds variance and
 * a critical roll, gives brief invulnerability and calls check_if_life. On the first drop to zero
 * life, the model breaks into physics pieces, movement components are disabled or removed, and
 * score is awarded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class info : MonoBehaviour
{

    public bool select;
    public int iam;
    /// <summary>
    /// Index into easy.me.team. Team 0 gets the Player layer and tag; any other team gets
    /// GameController.
    /// </summary>
    public int team;
    public int lvl;
    public GameObject Canvas;
    public GameObject Skill;
    public bool dosetup;
    public bool force_easy;
    public bool create_weapon;
    public bool end_on_dead;
    public bool bot =false;
    public bool boss;
    public int Energie;


    /// <summary>
    /// Set at each hit and cleared 0.1 s later by after_hit, so any damage in that window is
    /// dropped.
    /// </summary>
    public bool invu;
    public bool dead;
    /// <summary>
    /// A negative value keeps the body after death; zero or more destroys it after that many
    /// seconds.
    /// </summary>
    public float destroy_after;
    public bool see_txt;
    [HideInInspector]
    public Basic_anim basic;
	[HideInInspector]
	public Animator meca;
    /// <summary>
    /// When present, its invu flag blocks all damage, and its Dmg_Multiplier scales the damage this
    /// unit deals.
    /// </summary>
    public zmeca fast;

    public UnityEvent ondead;


    [System.Serializable]
    public class setup_class
    {
        public Use.Stat life;
        public Use.Stat pow_atk;

    }



    public setup_class Setup;

    [HideInInspector]
    public deplace dep;
    [HideInInspector]
    public cible cib;



    [HideInInspector]
    public bool canmove = true;




    public float life = 5;
    public int max_life = 5;
    public float pow_atk = 5;

    [HeaderAttribute("DMG")]
    public float critique = 1;
    public float critique_factor = 1.1f;
    
    public void Set_bot(bool bo)
    {
        bot = bo;

    }
    public void Set_boss(bool bo)
    {
        boss = bo;

    }

    public void Set_team(int i)
    {
        team = i;
    }

    public void Set_iam(int i)
    {
        iam = i;
    }


    public void heal()
    {
        life = max_life;
    }
    
    public void hitme()
    {
        // Marks this object as easy.me.iam, which Update uses to decide selection.
        easy.me.iam = gameObject;
    }


    public void Awake()
    {
       
       
    }

    /// <summary>
    /// Undoes the registration made in Start.
    /// </summary>
    public void OnDisable()
    {
        if (easy.me != null)
        {
         easy.me.all_info.Remove(this);
         easy.me.team[team].unit.Remove(gameObject);

        }
  
    }
    IEnumerator Start()
    {
        easy.me.all_info.Add(this);
        easy.me.team[team].unit.Add(gameObject);
       

        if (Canvas != null)
        {
            GameObject prefab = Object.Instantiate(Canvas, transform.position, Quaternion.identity);
            prefab.transform.SetParent(transform);
            prefab.SetActive(true);

        }
        if (Skill != null)
        {
            // The field is replaced by the spawned instance.
            Skill = Object.Instantiate(Skill, transform.position, transform.rotation);
            Skill.transform.SetParent(transform);
            Skill.SetActive(true);
        }

        if (meca == null && gameObject.GetComponentInChildren<Animator>() != null)
        {
            meca = gameObject.GetComponentInChildren<Animator>();
        }
        if (gameObject.GetComponentInChildren<Basic_anim>() != null)
        {
            basic = gameObject.GetComponentInChildren<Basic_anim>();
        }
        if (gameObject.GetComponentInChildren<cible>() != null)
        {
            cib = gameObject.GetComponentInChildren<cible>();
        }
        if (gameObject.GetComponentInChildren<deplace>() != null)
        {
            dep = gameObject.GetComponentInChildren<deplace>();
        }



        // Waiting lets components that started in the same frame run their own Start before setup
        // changes them.
        yield return new WaitForEndOfFrame();
        if (dosetup)
        {
            setup();
        }

        if (create_weapon)
        {
            // Requires a humanoid Animator with a right hand bone.
            GameObject right_hand = meca.GetBoneTransform(HumanBodyBones.RightHand).gameObject;


            int ibot = 0;
            if (bot)
            {
                ibot += 1;
            }
            // The weapon index is the selected weapon, plus one for bots, wrapped by the list
            // size; with 3 weapons, inweapon 2 and a bot, the index is 0.
            GameObject item_weap = GameManager.me.weapon[(GameManager.me.inweapon + ibot) % GameManager.me.weapon.Count].iam;
            Transform weapon = Object.Instantiate(item_weap.transform, right_hand.transform.localPosition, Quaternion.identity);
            weapon.transform.parent = right_hand.transform;
            weapon.transform.localEulerAngles = Vector3.zero;
            weapon.transform.localPosition = Vector3.zero;


        }

        if (bot)
        {
            yield return new WaitForSeconds(0.1f);
        }


        // Objects tagged Loot keep their layer and tag.
        if (!gameObject.CompareTag("Loot"))
        {

            if (team == 0)
            {
                gameObject.layer = LayerMask.NameToLayer("Player");

                gameObject.tag = "Player";
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("GameController");
                gameObject.tag = "GameController";

            }
        }
        // Any unit that ends up tagged GameController becomes a bot.
        if (gameObject.CompareTag("GameController"))
        {
            bot = true;
        }



    }




    public void Upgrade()
    {
        lvl += 1;
    }

    /// <summary>
    /// Stats come from GameManager.Calcul by role: boss, bot or player. Only the player path
    /// truncates life, sets max_life and GameManager.me.life, and adds the current character's
    /// speed and nitro to deplace's target speed and boost.
    /// </summary>
    public void setup()
    {

        if (boss)
        {
            life = GameManager.me.Calcul(cc.Boss_Life);
            pow_atk = GameManager.me.Calcul(cc.Boss_atk);
            Debug.Log("Boss life " + life);
            Debug.Log("Boss atk " + pow_atk);

        }
        else
        {

            if (bot)
            {
                life = GameManager.me.Calcul(cc.Bot_life);
                pow_atk = GameManager.me.Calcul(cc.Bot_atk);

            }
            else
            {
                GameManager.me.life = GameManager.me.Calcul(cc.Player_life);
                life = (int)GameManager.me.Calcul(cc.Player_life);
                max_life = (int)life;
                pow_atk = GameManager.me.Calcul(cc.Player_dmg);
                
                if (dep != null)
                {
                    dep.max_speed.y += GameManager.me.perso[GameManager.me.inperso].speed;
                    dep.max_speed.z += GameManager.me.perso[GameManager.me.inperso].speed;
                    dep.boost.y += GameManager.me.perso[GameManager.me.inperso].nitro;
                }
            }
            Debug.Log("Player life " + life);
            Debug.Log("Player atk " + pow_atk);

        }


    }

    public void takedmgb()
    {
        Hit(50);
    }
    public void takethis(float dmg)
    {
        Debug.Log(" INFO takethis");
        Hit(dmg);
    }

    /// <summary>
    /// action is the attacker, and its pow_atk sets the damage.
    /// </summary>
    public void takedmg(info action)
    {
        // A unit's own attacks are ignored while it is alive.
        if(action == this && !dead)
        {
            return;
        }
        float mult = 1;
        if (action.fast != null)
        {
            mult = action.fast.Dmg_Multiplier;
        }

        Debug.Log("Info takedmg" + gameObject.name);
        Hit(action.pow_atk * mult);
    }

    public void Hit(float dmg)
    {
        if (fast != null && fast.invu)
            return;


        if (!invu && !dead)
        {

            // Set before anything else so that re-entrant hits in the same frame are dropped.
            invu = true;

           

            bool iscritique = false;
            Debug.Log(dmg + "Info takedmg" + gameObject.name);
            // Up to 10% extra damage, so 20 becomes something from 20 to 22.
            dmg += Random.Range(0, dmg * 0.1f);

            if (Random.Range(0, 100) < critique)
            {
                iscritique = true;
                dmg *= critique_factor;

            }
            // Damage is truncated before it is subtracted, so 21.7 removes 21 life.
            life = life - (int)dmg;
            if (!bot)
            {
                // Damage taken by a non-bot unit adds to the score.
                easy.me.score += (int)dmg;
            }
            // Reaches every component under the root that has a hit method.
            transform.root.BroadcastMessage("hit", SendMessageOptions.DontRequireReceiver);

            if (see_txt)
            {
                GameObject prefab = (GameObject)Object.Instantiate(Resources.Load("txt_dmg"), transform.position, Quaternion.identity);

                easy.me.Calcul_dmg(dmg);
                prefab.GetComponent<txtdmg>().st = GameManager.me.txt_int(dmg);
                if (iscritique)
                {
                    prefab.GetComponent<txtdmg>().iscritique = true;

                }


            }

			

            if (meca != null && meca.isInitialized)
            {
                int state = meca.GetCurrentAnimatorStateInfo(0).fullPathHash;
                // The hit flag is not set again while the base layer is already in its hit state.
                if (state != Animator.StringToHash("Base Layer.hit"))
                {
                    meca.SetBool("hit", true);
                }


            }

            check_if_life();
            Invoke("after_hit", 0.1f);
        }
    }

    public void check_if_life()
    {
        // The dead flag makes the death sequence run only once.
        if (life <= 0 && dead == false) // dead
        {

            if (end_on_dead)
            {
                easy.me.finish(this.name + " End ");
            }

            dead = true;
            ondead.Invoke();
            transform.root.tag = "Untagged";

            gameObject.transform.root.BroadcastMessage("Set_dead", true, SendMessageOptions.DontRequireReceiver);


            if (meca != null && meca.isInitialized)
            {
                
				meca.SetBool("dead", true);
            }

            if (gameObject.GetComponentInChildren<instance_Random>() != null)
            {
                instance_Random inst = gameObject.GetComponentInChildren<instance_Random>();
                inst.transform.parent = null;
                MeshRenderer mr = inst.transform.GetComponentInChildren<MeshRenderer>();
                mr.gameObject.AddComponent<MeshCollider>();
                mr.gameObject.GetComponent<MeshCollider>().convex = true;

                inst.gameObject.AddComponent<Rigidbody>();
                inst.gameObject.GetComponent<Rigidbody>().AddExplosionForce(10, inst.transform.position, 10.0f);
            }

            // Each mesh is detached and thrown by an explosion force of 10 with radius 10, centred
            // on its own position.
            foreach (MeshRenderer mr in gameObject.GetComponentsInChildren<MeshRenderer>())
            {
                mr.transform.parent = null;
                mr.gameObject.AddComponent<MeshCollider>();
                mr.gameObject.GetComponent<MeshCollider>().convex = true;

                mr.gameObject.AddComponent<Rigidbody>();
                mr.gameObject.GetComponent<Rigidbody>().AddExplosionForce(10, mr.transform.position, 10.0f);
            }



            // This disables this component too, so Update stops running for a dead unit.
            if (gameObject.GetComponentsInChildren<MonoBehaviour>().Length > 0)
            {
                foreach (MonoBehaviour mon in gameObject.GetComponentsInChildren<MonoBehaviour>())
                {
                    if (mon != null)
                    {
                        mon.enabled = false;
                    }
                }
            }

            // Only bodies still under this object are frozen; the pieces detached above are no
            // longer children.
            foreach(Rigidbody rig in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                rig.velocity = Vector3.zero;
                rig.angularVelocity = Vector3.zero;
                rig.useGravity = false;
            }

            if (gameObject.GetComponent<NavMeshAgent>() != null)
            {
                gameObject.GetComponent<NavMeshAgent>().Stop();
                Destroy(gameObject.GetComponent<NavMeshAgent>());
            }


            if (gameObject.GetComponent<CapsuleCollider>() != null)
            {
                gameObject.GetComponent<CapsuleCollider>().enabled = false;
            }

            if (gameObject.GetComponent<deplace>() != null)
            {
                Destroy(gameObject.GetComponent<deplace>());
            }

            if (gameObject.GetComponent<cible>() != null)
            {
                Destroy(gameObject.GetComponent<cible>());
            }


            if (gameObject.GetComponent<MecaBot>() != null)
            {
                Destroy(gameObject.GetComponent<MecaBot>());
            }

            if (gameObject.GetComponent<MecaMagnitude>() != null)
            {
                Destroy(gameObject.GetComponent<MecaMagnitude>());
            }

            if (gameObject.GetComponent<CharacterController>() != null)
            {
                Destroy(gameObject.GetComponent<CharacterController>());
            }

            if (basic != null)
            {

                if (basic.car != null)
                {
                    Destroy(basic.car);
                }

                if (basic.fake_target != null)
                {
                    Destroy(basic.fake_target.gameObject);
                }


            }

            if (destroy_after >= 0)
            {
                Destroy(gameObject, destroy_after);
            }
            if (bot)
            {
                // Killing a bot adds 250 to 499 points and raises the current character's level
                // when one exists.
                easy.me.score += Random.Range(250, 500);

                if (GameManager.me.perso.Count != 0)
                {
                    GameManager.me.perso[GameManager.me.inperso].level++;
                }

                if (boss)
                {
                    // A boss kill wins the round, adds 2500 to 4999 points and advances ilvl and
                    // fakeloot. Other bots report through bot_dead.
                    easy.me.youwin = true;
                    easy.me.score += Random.Range(2500, 5000);

                    GameManager.me.ilvl++;
                    GameManager.me.fakeloot++;
                }
                else
                {
                    easy.me.bot_dead();
                }

            }


        }

    }

    public void after_hit()
    {
        invu = false;
    }

    /// <summary>
    /// For team 0 units, select tracks whether this object is easy.me.iam. On the frame a unit
    /// loses selection, its target becomes the newly selected object, so it then follows that unit.
    /// </summary>
    void Update()
    {

        //Set acTarget
        if (team == 0)
        {
            bool old = select;
            if (easy.me.iam == gameObject)
            {
                select = true;
            }
            else
            {
                select = false;
            }

            if (!select)
            {
                if (old && cib != null)
                {
                    
                    Debug.Log("Info have Deselect " + name);

                    if (easy.me.iam != null)
                    {
                        cib.Target = easy.me.iam;
                    }
                }
            }
        }
    }



}
