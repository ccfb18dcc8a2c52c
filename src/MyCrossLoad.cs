/*
 * Keeps one loader alive across scenes. It instantiates the Promo resource if no MyCrossPromo
 * exists yet, then shows the promo and broadcasts promo to it in scene 0, and hides it in every
 * other scene.
 */
using UnityEngine;

public class MyCrossLoad : MonoBehaviour {

	public GameObject promo;
	public static MyCrossLoad instance;

    public void Awake()
    {
        //Check if instance already exists
        if (instance)
        {
            // A duplicate created by reloading the scene destroys itself at once, so instance
            // stays the first loader.
            DestroyImmediate(gameObject);

        }
        else
        {

            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    void Start() {
		
		if (FindObjectOfType<MyCrossPromo>() == null) {
			promo = (GameObject)Instantiate(Resources.Load("Promo"));

		}
	

	}

	void OnLevelWasLoaded(int level) {
		if (level == 0) {

			if (promo != null) {
				promo.SetActive(true);
				promo.BroadcastMessage("promo", SendMessageOptions.DontRequireReceiver);
			}
		} else {

			if (promo != null) {
				promo.SetActive(false);
			}

		}


	}

	// Update is called once per frame
	void Update() {

	}
}
