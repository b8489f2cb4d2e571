/*
 * Shares the game result in three ways: a Facebook feed post naming the other players, a Facebook
 * link share that can carry a screenshot first uploaded to Imgur, and an Android share sheet with
 * a saved screenshot and a text message. shareImgur captures the screen and passes the PNG to
 * UploadToImgur, which stores the returned link in uploadedUrl and then calls ShareLink.
 * shareScreenShot starts ShareScreenshot and prepares the message pesan that it sends, while
 * isProcessing keeps a second capture from starting.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using Facebook.Unity;
using System.Xml.Linq;
using UnityEngine.Networking;

public class ShareS : MonoBehaviour {
	bool isProcessing = false;
	private string uploadedUrl = string.Empty;

	string pesan;

	// Use this for initialization
	void Start () {
		
	}

    public void Share () {
		string strText = string.Empty;
		for (int x = 0; x < GlobalVarMMS.totPemain; x++) {
			// Lists every player except the local one, found by matching
			// PlayerStatS.instance.unPemain.
			if (GlobalVarMMS.usernamePlayer [x] != PlayerStatS.instance.unPemain) {
				strText += GlobalVarMMS.usernamePlayer [x] + ", ";
			}
		}
		Debug.Log (strText);
		// Drops the trailing ", " so that "A, B, " becomes "A, B".
		strText = strText.Substring (0, strText.Length - 2);
		Debug.Log (strText);
		System.Uri uri = new System.Uri("http://studio.example/gaplek/");
		FB.FeedShare (string.Empty, uri, "Gaple Live", "Ayoo Teman-teman yang lain, mari main Gaple Live", "Senang sekali bermain bersama kalian " + strText + ".", new System.Uri("https://lh3.googleusercontent.com/PICoyPKKEam0e7H86usyqudDPEpI37-xgeXyPo1ohoWo7Wl0Q1oLoTYO4h4PEjgqJB4X=w300-rw"),
		string.Empty, shareCallback);
    }

	public void ShareLink () {
		string strText = string.Empty;
		for (int x = 0; x < GlobalVarMMS.totPemain; x++) {
			if (GlobalVarMMS.usernamePlayer [x] != PlayerStatS.instance.unPemain) {
				strText += GlobalVarMMS.usernamePlayer [x] + ", ";
			}
		}
		Debug.Log (strText);
		strText = strText.Substring (0, strText.Length - 2);
		Debug.Log (strText);
		System.Uri uri = new System.Uri("http://studio.example/gaplek/");
		// uploadedUrl is empty until an upload succeeds; the link is then shared without a picture.
		FB.ShareLink(uri, "Gaple Live", "Senang sekali bermain bersama kalian " + strText + ".", string.IsNullOrEmpty(uploadedUrl) ? null : new System.Uri(uploadedUrl), shareCallback);
    }

	void shareCallback (IShareResult result) {
		// A cancelled share and a failed one are both logged as errors.
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Sharelink error: " + result.Error);
		} else if (!string.IsNullOrEmpty(result.PostId)) {
			// Print post identifier of the shared content
			Debug.Log(result.PostId);
		} else {
			// Share succeeded without postID
			Debug.Log("Share succeed");
		}
	}

	/// <summary>
	/// Must run after rendering has finished for ReadPixels to capture the frame. The capture is
	/// uploaded as a PNG file.
	/// </summary>
	public void shareImgur(){
        Texture2D images = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		images.ReadPixels (new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		//ini untuk mebuat texture dengan perintah diatas
		images.Apply ();
		StartCoroutine (UploadToImgur(images.EncodeToPNG()));
		// The PNG bytes were produced before this call, so the coroutine no longer needs the
		// texture.
		Destroy (images);
	}

	IEnumerator UploadToImgur(byte[] rawImage){
		string clientID = "YOUR_IMGUR_CLIENT_ID";
		WWWForm wwwdata = new WWWForm ();
		// Imgur receives the image as a base64 text field with type base64 and is authorized by
		// the Client-ID header.
		wwwdata.AddField ("image", System.Convert.ToBase64String (rawImage));
		wwwdata.AddField ("type", "base64");

		using (UnityWebRequest www = UnityWebRequest.Post ("https://api.imgur.com/3/image.xml", wwwdata)) {
			www.SetRequestHeader ("AUTHORIZATION", "Client-ID " + clientID);
			yield return www.Send ();
			if (www.isError) {
				Debug.Log (www.error);
				// Clearing the link on failure keeps an earlier upload's link from being reused.
				uploadedUrl = string.Empty;
			} else {
				Debug.Log ("Upload complete!");
				Debug.Log ("Data: "+www.downloadHandler.text);

				// Expects XML with root "data" holding a "link" element; any other shape leaves no
				// link.
				XDocument xml = XDocument.Parse (www.downloadHandler.text);
				// A missing element casts to null, which becomes the empty string.
				uploadedUrl = (string)xml.Element ("data")?.Element ("link") ?? string.Empty;
			}
		}
		Debug.Log (uploadedUrl);
		// Runs even after a failed upload, and then shares the link without a picture.
		ShareLink();
	}

	public void shareScreenShot () {
		if (!isProcessing)
		{
			// The coroutine waits for the end of the frame before it uses pesan, so setting pesan
			// after starting the coroutine still happens in time.
			StartCoroutine (ShareScreenshot ());
			string strText = string.Empty;
			for (int x = 0; x < GlobalVarMMS.totPemain; x++) {
				if (GlobalVarMMS.usernamePlayer [x] != PlayerStatS.instance.unPemain) {
					strText += GlobalVarMMS.usernamePlayer [x] + ", ";
				}
			}
			Debug.Log (strText);
			strText = strText.Substring (0, strText.Length - 2);
			Debug.Log (strText);

			pesan = PlayerStatS.instance.unPemain + " telah berhasil menang main Gaple melawan " + strText + ". Ayo main Gaple Live di http://bit.ly/GapleLive";
		}
	}

	IEnumerator ShareScreenshot()
	{
		// This is set before the first yield, so a second call in the same frame sees it and
		// starts nothing.
		isProcessing = true;

		yield return new WaitForEndOfFrame();

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();
		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);

		// The file name comes from local time to the second, following the pattern
		// yyyy-MM-dd-HHmmss.png.
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

		File.WriteAllBytes(destination, dataToSave);

		// The Android share intent is sent only outside the editor; in the editor the file is just
		// saved.
		if (!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "" + pesan);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
			// This later setType replaces the text/plain type, so the intent goes out as
			// image/png.
			intentObject.Call<AndroidJavaObject>("setType", "image/png");

			//run intent
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}

		isProcessing = false;
	}
}
