/*
 * Runs HTTP work as coroutines on this MonoBehaviour. Each public entry point starts a coroutine
 * that waits on a WWW or UnityWebRequest, passes the result to the success delegate or the error
 * text to the error delegate, and then disposes the request. Picture and byte downloads share a
 * cache in persistentDataPath, keyed by the URL's file name. That cache is read first when
 * useCached is set and rewritten after each successful download. GetTexture and the public
 * Run*Coroutine methods return enumerators, so callers must start or yield them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TalvoZa;

/// <summary>
/// 處理get string, get picture, get AssetBundle等工作
/// </summary>
public class DownLoadManager:MonoBehaviour
{
	/// <summary> 當有下載工作時忙碌狀態為true </summary>
	protected bool isBusy = false;
	
	/// <summary>
	/// Holds coroutines waiting to run; DownNext takes them out one at a time in the order they
	/// were added.
	/// </summary>
	protected Queue<IEnumerator> transactionsQueue = new Queue<IEnumerator>();
	
	/// <summary> 字串下載完成的通知設定 </summary>
	protected EventHandlerHTTPString stringCallback = null;

	protected EventHandlerOnError errorCallback = null;

	/// <summary>
	/// Returns at once; the result arrives on a later frame through one of the two delegates.
	/// </summary>
	public void PostForm(string url , WWWForm formData , EventHandlerHTTPString stringCallback , EventHandlerOnError errorCallback)
	{
		StartCoroutine(RunPostFormCoroutine(url , formData , stringCallback , errorCallback));
	}
	
	
	public void GetString(string url , EventHandlerHTTPString stringCallback , EventHandlerOnError errorCallback)
	{
		StartCoroutine(RunGetStringCoroutine(url , stringCallback , errorCallback));
	}

	/// <summary>
	/// The timeout is in seconds and is checked in fixed steps, not against a clock.
	/// </summary>
	public void GetStringWithTimeOut(string url , EventHandlerHTTPString stringCallback , EventHandlerOnError errorCallback , float timeout = 5f)
	{
		StartCoroutine(RunGetStringCoroutineWithTimeOut(url , stringCallback , errorCallback , timeout));
	}
	
	/// <summary>
	/// Nothing happens until the caller yields or starts the returned enumerator.
	/// </summary>
	public IEnumerator GetTexture(string url, EventHandlerHTTPTextrue textureCallback , int width , int height , bool useCached = true , EventHandlerOnError errorCallback = null)
	{
		yield return StartCoroutine(RunLoadPictureCoroutine(url , textureCallback , width , height , useCached , errorCallback));
	}
	
	/// <summary>
	/// The version goes straight to the Unity cache, so only a changed number forces a new download
	/// of a cached bundle.
	/// </summary>
	public void GetAssetBundleOrCache(string url , int version , EventHandlerHTTPAssetBundle assetBundle , EventHandlerOnError errorCallback)
	{
		StartCoroutine(RunGetAssetCoroutine(url,version,assetBundle , errorCallback));
	}

	public void GetBytes(string url, EventHandlerHTTPBytes bytesCallback, bool useCached = true, EventHandlerOnError errorCallback = null)
	{
		StartCoroutine(RunGetBytesCoroutine(url, bytesCallback, useCached, errorCallback));
	}

	/// <summary>
	/// Does nothing when the queue is empty or the busy flag is set, so extra calls are harmless;
	/// each call starts at most one queued coroutine.
	/// </summary>
	protected void DownNext()
	{
		if(transactionsQueue.Count == 0 || isBusy)
			return ;
		StartCoroutine(transactionsQueue.Dequeue());
	}

	IEnumerator RunPostFormCoroutine(string url , WWWForm formData , EventHandlerHTTPString stringCallback , EventHandlerOnError errorCallback)
	{
		WWW loadFormWWW = new WWW(url , formData);
		while (!loadFormWWW.isDone)
			yield return null;
		// A null or empty error counts as success. On failure with no error delegate, the failure
		// is dropped.
		if(string.IsNullOrEmpty(loadFormWWW.error))
		{
			if(stringCallback != null)
			{
				stringCallback(loadFormWWW.text , loadFormWWW.responseHeaders);
			}
			else
			{
				Log.Info("<Color=#4f3c3c>no request callback method.</color>");
				yield return null;
			}
		}
		else
		{
			if(errorCallback != null)
			{
				errorCallback(loadFormWWW.error);
			}
		}
		
		// Runs on both the success and the failure path, so the request is released either way.
		if(loadFormWWW != null)
		{
			loadFormWWW.Dispose();
			loadFormWWW = null;
		}
	}


	IEnumerator RunGetStringCoroutine(string url , EventHandlerHTTPString stringCallback , EventHandlerOnError errorCallback)
	{
		WWW loadStringWWW = new WWW(url);
		while (!loadStringWWW.isDone)
			yield return null;
		if(string.IsNullOrEmpty(loadStringWWW.error))
		{
			if(stringCallback != null)
			{
				stringCallback(loadStringWWW.text , loadStringWWW.responseHeaders);
			}
			else
			{
				Log.Info("<Color=#4f3c3c>no request callback method.</color>");
				yield return null;
			}
		}
		else
		{
			if(errorCallback != null)
			{
				errorCallback(loadStringWWW.error);
			}
		}

		if(loadStringWWW != null)
		{
			loadStringWWW.Dispose();
			loadStringWWW = null;
		}
	}

	IEnumerator RunGetStringCoroutineWithTimeOut(string url , EventHandlerHTTPString stringCallback , EventHandlerOnError errorCallback , float timeout = 5f)
	{
		float waitTime = 0;
		WWW loadStringWWW = new WWW(url);
		while (!loadStringWWW.isDone)
		{
			yield return new WaitForSeconds(0.06f);
			// Waiting is counted in 0.06 second steps. With the default 5 seconds, the 83rd step
			// gives 4.98 and the 84th gives 5.04, which ends the wait.
			waitTime += 0.06f;
			if(waitTime >= timeout)
			{
				if(errorCallback != null)
				{
					// Reports the fixed error string shown and stops the coroutine before the
					// success delegate or the disposal below is reached.
					errorCallback("503");
				}
				yield break;
			}
		}
		if(string.IsNullOrEmpty(loadStringWWW.error))
		{
			if(stringCallback != null)
			{
				stringCallback(loadStringWWW.text , loadStringWWW.responseHeaders);
			}
			else
			{
				Log.Info("<Color=#4f3c3c>no request callback method.</color>");
				yield return null;
			}
		}
		else
		{
			if(errorCallback != null)
			{
				errorCallback(loadStringWWW.error);
			}
		}

		if(loadStringWWW != null)
		{
			loadStringWWW.Dispose();
			loadStringWWW = null;
		}
	}

	public IEnumerator RunLoadPictureCoroutine(string url , EventHandlerHTTPTextrue callback , int width , int height , bool useCached , EventHandlerOnError errorCallback)
	{
		// 計算本機檔名及路徑
		string localPath = GetLocalPath(url);
		bool isLocalValid = false;
		if(useCached)
		{
			isLocalValid = LoadFromLocal(callback , localPath , width , height);
		}
		// Downloads only when the cache was skipped or could not produce a texture.
		if(!isLocalValid)
		{
			WWW loadPictureWWW = new WWW(url);
			// 等待結果
			yield return loadPictureWWW;
			// On a failed download this falls back to the local copy even when useCached was
			// false, and errorCallback is not called on this path.
			if(loadPictureWWW.isDone && string.IsNullOrEmpty(loadPictureWWW.error))
			{
				if(callback != null)
				{
					callback(loadPictureWWW.texture);
				}

				try
				{
					// The cache write comes after the callback, so a failed write only gets
					// logged. A null localPath (bad URL) makes the write throw, and that is caught
					// here.
					System.IO.File.WriteAllBytes(localPath, loadPictureWWW.bytes);
				}
				catch(System.Exception e)
				{
					Log.Info(e);
				}
			}
			else
			{
				// 讀取本機端檔案
				LoadFromLocal(callback , localPath , width , height);
			}

			if(loadPictureWWW != null)
			{
				loadPictureWWW.Dispose();
				loadPictureWWW = null;
			}
		}
	}

	public IEnumerator RunGetAssetBundleCoroutine(string url , EventHandlerHTTPAssetBundle assetBundle , EventHandlerOnError errorCallback)
	{
		// A CRC of 0 means Unity skips the checksum check on the bundle.
		UnityWebRequest request = UnityWebRequest.GetAssetBundle(url, 0, 0);
		yield return request.Send();
		if(string.IsNullOrEmpty(request.error))
		{
			if(assetBundle != null)
			{
				// The bundle is taken from the asset bundle download handler.
				assetBundle(DownloadHandlerAssetBundle.GetContent(request));
			}
			else
			{
				Log.Info("<Color=#4f3c3c>no request callback method.</color>");
				yield return null;
			}
		}
		else
		{
			if(errorCallback != null)
			{
				errorCallback(request.error);
			}
		}
		if(request != null)
		{
			request.Dispose();
			request = null;
		}
	}

	public IEnumerator RunGetBytesCoroutine(string url, EventHandlerHTTPBytes bytesCallback, bool useCached, EventHandlerOnError errorCallback)
	{
		// 計算本機檔名及路徑
		string localPath = GetLocalPath(url);
		bool isLocalValid = false;
		if(useCached)
		{
			isLocalValid = LoadFromLocal(bytesCallback , localPath);
		}
		// Unlike the picture download, a failed byte download reports the error and does not retry
		// the cache.
		if(!isLocalValid)
		{
			WWW www = new WWW(url);
			// 等待結果
			yield return www;
			if(www.isDone && string.IsNullOrEmpty(www.error))
			{
				if(bytesCallback != null)
				{
					bytesCallback(www.bytes);
				}

				try
				{
					System.IO.File.WriteAllBytes(localPath, www.bytes);
				}
				catch(System.Exception e)
				{
					Log.Info(e);
				}
			}
			else
			{
				if(errorCallback != null)
				{
					errorCallback(www.error);
				}
			}

			www.Dispose();
			www = null;
		}
	}
	
	IEnumerator RunGetAssetCoroutine(string url , int version , EventHandlerHTTPAssetBundle assetBundle , EventHandlerOnError errorCallback)
	{
		// Reuses the cached bundle when this URL was stored with the same version. For example, if
		// version 3 is cached, asking for 3 reuses it and asking for 4 downloads again.
		WWW www = WWW.LoadFromCacheOrDownload (url, version);
		while (!www.isDone)
			yield return null;
		if(string.IsNullOrEmpty(www.error))
		{
			if(assetBundle != null)
			{
				assetBundle(www.assetBundle);
			}
			else
			{
				Log.Info("<Color=#4f3c3c>no request callback method.</color>");
				yield return null;
			}
		}
		else
		{
			if(errorCallback != null)
			{
				errorCallback(www.error);
			}
		}
		if(www != null)
		{
			www.Dispose();
			www = null;
		}
	}
	
	string GetLocalPath(string url)
	{
		try
		{
			// 計算本機檔名
			System.Uri uri = new System.Uri(url);
			string localPath = System.IO.Path.GetFileName(uri.LocalPath);
			
			// 計算本機路徑
			return Application.persistentDataPath + "/" + localPath;
		}
		catch
		{
			// A URL that System.Uri cannot parse gives null. File.Exists then returns false for
			// it, so the cache is simply bypassed.
			return null;
		}


	}
	
	/// <summary>
	/// 讀取本機端檔案
	/// </summary>
	/// <returns><c>true</c> if this instance load from local the specified localPath callback; otherwise, <c>false</c>.</returns>
	/// <param name="localPath">Local path.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	bool LoadFromLocal(EventHandlerHTTPTextrue callback , string localPath , int width , int height)
	{
		try
		{
			if(System.IO.File.Exists(localPath))
			{
				byte[] bytes = System.IO.File.ReadAllBytes (localPath);
				// The width and height are only the starting size; LoadImage resizes the texture
				// to the decoded image.
				Texture2D texture = new Texture2D(width,height,TextureFormat.RGB24,false);
				texture.LoadImage (bytes);
				if(texture != null)
				{
					if(callback != null)
						callback(texture);
					return true;
				}
			}
			return false;
		}
		catch (System.Exception e)
		{
			Log.Exception(e);
			return false;
		}
	}

	/// <summary>
	/// Returns true whenever the file exists and can be read, even with no callback. This stops the
	/// caller from downloading again.
	/// </summary>
	bool LoadFromLocal(EventHandlerHTTPBytes callback , string localPath)
	{
		try
		{
			if(System.IO.File.Exists(localPath))
			{
				byte[] bytes = System.IO.File.ReadAllBytes (localPath);
				if(callback != null)
					callback(bytes);
				return true;
			}
			return false;
		}
		catch (System.Exception e)
		{
			Log.Exception(e);
			return false;
		}
	}

	/// <summary>
	/// 刪除 本機端檔案
	/// </summary>
	/// <returns><c>true</c>, if local file was deleted, <c>false</c> otherwise.</returns>
	/// <param name="url">URL.</param>
	public bool DelLocalFile(string url)
	{
		// Deletes the file that GetLocalPath maps this URL to. Any other URL with the same file
		// name loses its cache too.
		string localPath = GetLocalPath(url);
		try
		{
			if(System.IO.File.Exists(localPath))
			{
				System.IO.File.Delete (localPath);
				return true;
			}
			return false;
		}
		catch (System.Exception e)
		{
			Log.Exception(e);
			return false;
		}
	}
}
