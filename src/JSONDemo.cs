/*
 * Requests a category listing over HTTP, picks entry num from the returned JSON array and stores
 * it in data. It then downloads that entry's app_img into this object's Image. ButtonClick opens
 * the entry's description as a URL, so it only does something useful after loading finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class JSONDemo : MonoBehaviour {

	public int num;
	Image img;

	[System.Serializable]
	public class JsonData{
		public string id;
		public string name;
		public string description;
		public string app_img;
		public string service_id;
		public string parnet_id;

	}
	[System.Serializable]
	public class JsonDataArray{
		public List<JsonData> jsonData;
	}
	// Use this for initialization
	void Start () {
		img = GetComponent<Image> ();

		StartCoroutine (LoadGameData ());
	}

	string gameLink;
	public JsonData data;
	public void ButtonClick(){
		Application.OpenURL (data.description);
	}

	IEnumerator LoadGameData(){

		string url = "http://www.apps-catalog.example/sandbox/mobileapps/apps/getCategory/?id="+1019;
		using WWW www = new WWW (url);
		yield return www;
		if (www.error != null || www.text.Length < 2)
			yield break;


		// Strips the outer brackets and splits on closing braces, then restores each brace and
		// drops the leading comma of later entries. For example, "[{a},{b}]" yields "{a}" and
		// "{b}", plus an unused empty last piece.
		string jsonText = www.text.Substring (1, www.text.Length - 2);

		string[] arrayJson =  jsonText.Split ('}');
		arrayJson [0] = arrayJson [0] + "}";
		for (int i = 1; i < arrayJson.Length-1; i++) {
			arrayJson [i] = arrayJson [i].Substring(1);
			arrayJson [i] = arrayJson [i] + "}";
		}


		// num selects which array entry this object shows.
		string jsonListText = arrayJson[num];

		data = JsonUtility.FromJson<JsonData> (jsonListText);

		string imgPath = data.app_img;

		using WWW imgWww = new WWW (imgPath);

		yield return imgWww;

		if (imgWww.error == null) {

			Texture2D texture = imgWww.texture;
			// A zero pivot places the sprite's origin at its bottom-left corner.
			img.sprite = Sprite.Create (texture, new Rect (0.0f, 0.0f, texture.width, texture.height), Vector2.zero);			
			img.enabled = true;
		}
	}
}
