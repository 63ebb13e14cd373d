/*
 * Takes a screenshot, saves it as a PNG in persistent data, uploads it through the Firebase
 * manager and shares the returned link on Facebook. The Share methods start a capture coroutine,
 * which shows the loading object and passes CallbackURL to the upload. CallbackURL only stores the
 * result and sets Clicklocked. Update picks that up on a later frame, hides loading, and then
 * either shows a failure toast or calls FB.ShareLink. ShareResult turns the share outcome into a
 * toast.
 */
using UnityEngine;
using System.Collections;

public class ButtonFBShare : MonoBehaviour
{
	public RectTransform share;
	public GameObject loading;
	int width;
	int height;
	int level;
	string shareUrl;
	/// <summary>
	/// Set by CallbackURL when an upload result arrives and cleared by Update once that result is
	/// handled; the Share methods ignore clicks while it is set.
	/// </summary>
	bool Clicklocked;
	bool isLoading;
	public Vector2 delta = Vector2.zero;
	private string shareTitle = "WordCrossy";
	private string shareDescription = "Description";
	/// <summary>
	/// Upload result: the value "error" leads to a failure toast, anything else is formatted into
	/// FireBaseConfig.ShareURL.
	/// </summary>
	string urlcallback = string.Empty;

	private void Start ()
	{
		Clicklocked = false;
		level = AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel;

	}

	private void Update(){
		// Both flags are needed, so a result that came in after loading was hidden is never
		// shared.
		if (Clicklocked && isLoading) {
			Clicklocked = false;
			HideLoading ();
			if ( urlcallback.Equals ("error")) {
				Toast.instance.ShowMessage ("Share Faill", 1.5f, ToastPositionEnum.low, 35);
			} else {

				// Results of 20 characters or fewer are dropped with no toast and no share.
				if (urlcallback.Length > 20) {
					var linkUrl = new System.Uri (string.Format (FireBaseConfig.ShareURL, urlcallback));
					TalvoZa.Log.Info (" jdoe " + linkUrl.ToString ());
					Facebook.Unity.FB.ShareLink (linkUrl, shareTitle, shareDescription, null, ShareResult);
				}
			}
		}
	}

	void ShowLoading() {
		if (loading) {
			loading.SetActive (true);
		}
		isLoading = true;
	}


	public void HideLoading() {
		if (loading) {
			loading.SetActive (false);
		}
		isLoading = false;
	}

	public void ShareWindow() {
		// Unlike the other Share methods, this one skips the Clicklocked check and sends no
		// report.
		StartCoroutine (ScreenShot_window ());
	}

	public void ShareMain() {
		if (Clicklocked)
			return;

		StartCoroutine (ScreenShot_window ());
		ReportDataManager.FacebookShare ("main");
	}

	public void ShareLevelWin() {
		if (Clicklocked)
			return;

		StartCoroutine (ScreenShot_window ());
		ReportDataManager.FacebookShare ("levelwin");
	}

	public void ShareRank() {
		if (Clicklocked)
			return;

		StartCoroutine (ScreenShot_window ());
		ReportDataManager.FacebookShare ("rank");
	}


	public void ShareWinFriend () {
		if (Clicklocked)
			return;

		StartCoroutine (ScreenShot_window ());
		ReportDataManager.FacebookShare ("winfriend");
	}

	public void ShareFullScream ()
	{
		StartCoroutine (ScreenShot_fullSceem ());
	}



	IEnumerator ScreenShot_fullSceem ()
	{
		int sw, sh;
		sw = Screen.width;
		sh = Screen.height;
		// Waiting for the end of the frame lets ReadPixels copy the finished frame from the
		// screen.
		yield return new WaitForEndOfFrame ();
		Texture2D tempTex = new Texture2D (sw, sh, TextureFormat.RGB24, false);
		tempTex.ReadPixels (new Rect (0, 0, sw, sh), 0, 0);
		// The capture is scaled to 130x240 and copied pixel by pixel into the bottom-left corner
		// of the image loaded from gr_w1.png. LoadImage gives tex that image's size in place of
		// 580x240.
		TextureScale.Bilinear (tempTex, 130, 240);
		Texture2D tex = new Texture2D (580, 240, TextureFormat.RGB24, false);

		var loadpath = Application.persistentDataPath + "/gr_w1.png";

		tex.LoadImage (System.IO.File.ReadAllBytes (loadpath));
		for (int x = 0; x < tempTex.width; x++) {
			for (int y = 0; y < tempTex.height; y++) {
				tex.SetPixel (x, y, tempTex.GetPixel (x, y));
			}
		}
		byte[] bytes = tex.EncodeToPNG ();
		Texture2D.Destroy (tempTex);
		Texture2D.Destroy (tex);	

		try {	
			// The file name and the storage name each call GetTimeStamp separately.
			string filePath = Application.persistentDataPath + "/" + XUtils.GetTimeStamp () + ".png";
			System.IO.Stream sout = new System.IO.FileStream (filePath, System.IO.FileMode.Create);
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter (sout, System.Text.Encoding.Unicode);
			bw.Write (bytes);
			bw.Close ();
			sout.Close ();
			TalvoZa.Log.Info (filePath);
			ShowLoading ();
			AppFacade.Instance.GetFireBaseManager ().UploadFileFirebaseStorage (filePath, XUtils.GetTimeStamp () + ".png", CallbackURL);
		} catch (System.Exception ex) {
			TalvoZa.Log.Error ("ScreenShot" + ex);
		}
	}

	void CallbackURL (string _url)
	{
		// Results are stored only while loading is shown; once HideLoading has run, later
		// callbacks change nothing.
		if (isLoading) {
			urlcallback = _url;
			TalvoZa.Log.Info (urlcallback);
			Clicklocked = true;
		}
	}

	IEnumerator ScreenShot_window ()
	{
		Vector3[] corners = new Vector3[4];
		share.GetWorldCorners (corners);
		Vector3 pLeftDown = corners [0];
		Vector3 pLeftTop = corners [1];
		Vector3 pRightTop = corners [2];
		Vector3 pRightDown = corners [3];
		float startX = pLeftDown.x; 
		float startY = pLeftDown.y; 
		// The size comes from the rect's world corners. For example, corners (100,200) to
		// (740,515) give 640x315, the same size Bilinear scales to below.
		width = (int)Mathf.Abs (pRightTop.x - pLeftTop.x);
		height = (int)Mathf.Abs (pRightDown.y - pLeftTop.y); 
		yield return new WaitForEndOfFrame ();

		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect (startX, startY, width, height), 0, 0);
		TextureScale.Bilinear (tex, 640, 315);

		byte[] bytes = tex.EncodeToPNG ();
		Texture2D.Destroy (tex);
		try {	
			string filePath = Application.persistentDataPath + "/" + XUtils.GetTimeStamp () + ".png";
			System.IO.Stream sout = new System.IO.FileStream (filePath, System.IO.FileMode.Create);
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter (sout, System.Text.Encoding.Unicode);
			bw.Write (bytes);
			bw.Close ();
			sout.Close ();
			TalvoZa.Log.Info (filePath);
			ShowLoading ();
			AppFacade.Instance.GetFireBaseManager ().UploadFileFirebaseStorage (filePath, XUtils.GetTimeStamp () + ".png", CallbackURL);
		
		} catch (System.Exception ex) {
			TalvoZa.Log.Error ("ScreenShot" + ex);
		}
	}

	void ShareResult(Facebook.Unity.IShareResult result)
	{
		// Checks run in order: error, then cancel, then a non-empty raw result; anything else is
		// only logged.
		if (!string.IsNullOrEmpty(result.Error)) 
		{
			Toast.instance.ShowMessage ("Share Failed", 1.5f, ToastPositionEnum.low, 35);
			TalvoZa.Log.Info("Error Response:\n" + result.Error);
		} 
		else if (result.Cancelled) 
		{
			Toast.instance.ShowMessage ("Share Cancelled", 1.5f, ToastPositionEnum.low, 35);
			TalvoZa.Log.Info("Cancelled Response:\n" + result.RawResult);
		} 
		else if (!string.IsNullOrEmpty(result.RawResult)) 
		{	
			Toast.instance.ShowMessage ("Share Success", 1.5f, ToastPositionEnum.low, 35);
			TalvoZa.Log.Info("Success Response:\n" + result.RawResult);
		}
		else 
		{
			TalvoZa.Log.Info("Empty Response\n");
		}
	}


}
