/*
 * Shows a downloaded banner that opens a link when clicked. Start keeps the canvas root across
 * scenes, hides the image and starts two downloads in parallel: a text descriptor whose contents
 * become the link, and the banner texture. The banner appears only once the image has arrived and
 * AdShown is still true, and either download failing clears AdShown. Reactive turns the image and
 * button back on.
 */
using System.Text;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MyCrossPromo : MonoBehaviour {


	public bool onetime;
	public Button bt;
	//  Current Ad info
	public RawImage img;
    public bool AdShown ;
    public bool LogOn;
	public string DescriptorUrl = "https://docs.google.com/uc?export=&id=YOUR_DESCRIPTOR_FILE_ID";
	public string ImageUrl = "https://docs.google.com/uc?export=&id=YOUR_IMAGE_FILE_ID";
	private string id = "com.garvaro.superskyflydaddy";

	public void Reactive(){
		img.enabled= true;
		bt.enabled= true;
	}
	void Start() {


		// A true onetime, whether set in the inspector or by an earlier run, skips all setup, so
		// no second click listener or download is started.
		if (onetime == true) {
			return;
		}

		DontDestroyOnLoad(transform.root);
		img = GetComponent<RawImage>();
		bt = GetComponent<Button>();
		img.enabled= false;
	    AdShown = true;

		StartCoroutine(DownloadJsonDescriptor());
		StartCoroutine(DownloadImage());
		// Sorting order 10 draws this canvas above canvases with lower orders.
		transform.root.GetComponent<Canvas>().sortingOrder = 10;


		bt.onClick.AddListener(() => {play();return;});


		onetime = true;
	}
	IEnumerator DownloadJsonDescriptor() {

		AdShown = true;


		WWW www = new WWW(DescriptorUrl);
		yield return www;

		if (www.error != null) {
			AdShown = false;
			img.enabled = false;
			Debug.LogError("CrossPromo: WWW error: " + www.error);
		} else {

			if (LogOn) {
				Debug.Log("CrossPromo: Descriptor downloaded");
			}

			// The whole response is decoded as UTF-8, and HandleResponse stores that text as id,
			// which play later opens as a URL.
			string txt = Encoding.UTF8.GetString(www.bytes, 0, www.bytes.Length);


			yield return StartCoroutine(HandleResponse(txt));
		}
	}

	 IEnumerator HandleResponse(string responseJson) {

		id = responseJson;
		Debug.Log(responseJson);

		yield return new WaitForEndOfFrame();
	}


	IEnumerator DownloadImage() {


		WWW www = new WWW(ImageUrl);
		yield return www;

		if (www.error != null) {
			AdShown = false;
			Debug.LogError("Cross Image: WWW error: " + www.error);
		} else {
			if (LogOn) {
				Debug.Log("Cross Image: Descriptor downloaded");
			}

			yield return StartCoroutine(Imag(www.texture));
		}
	}
	public IEnumerator Imag(Texture texture) {

		img.texture = texture;

		yield return new WaitForEndOfFrame();

		// If the image finishes first and the descriptor fails later, that failure hides the banner
		// again.
		if (AdShown == true) {
			bt.gameObject.SetActive(true);
			img.enabled = true;
		}
	}
	public void play(){


		Application.OpenURL(id);


	}

	// Update is called once per frame
	void Update() {



	}
}
