/*
 * Drives a worker that shuttles between a resource and the town, steering through its cible
 * target. Animator layer 1 marks carried wood and layer 2 marks carried gold. Start heads for gold
 * when money is at least wood, and for wood otherwise. Touching a resource sets its layer and
 * sends the worker to town. Touching town credits 10 of whatever is carried, clears both layers
 * and sends the worker back.
 */
using UnityEngine;

public class paysan : MonoBehaviour
{
    public Animator meca;
    public cible cib;
    public GameObject town;
    public GameObject gold;
    public GameObject wood;
    /// <summary>
    /// The resource to return to after a drop-off.
    /// </summary>
    public GameObject last;

    void Start()
    {
        meca = gameObject.GetComponent<Animator>();
        cib = gameObject.GetComponent<cible>();

      
        if(GameManager.me.money >= GameManager.me.wood)
        {
            cib.Target = gold;
        }
        else
        {
            cib.Target = wood;
        }
        last = cib.Target;
    }


    public void active()
    {

       
    }

    public void Destactive()
    {
        
    }

    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject == town)
        {
            // Exact weights of 1 count as carrying, and only the resource triggers below ever set
            // them.
            if(meca.GetLayerWeight(1) == 1)
            {
                GameManager.me.wood += 10;
            }
            if (meca.GetLayerWeight(2) == 1)
            {
                GameManager.me.money += 10;
            }
            meca.SetLayerWeight(1, 0);
            meca.SetLayerWeight(2, 0);


            cib.Target = last;
        }
        if (other.gameObject == gold)
        {
            meca.SetLayerWeight(1, 0);
            meca.SetLayerWeight(2, 1);

            cib.Target = town;
            last = gold;

        }
        if (other.gameObject == wood)
        {
            meca.SetLayerWeight(1, 1);
            meca.SetLayerWeight(2, 0);
            cib.Target = town;
            last = wood;

        }


    }
}
