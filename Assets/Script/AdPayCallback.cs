/*
 * Receives payment results as text, parses out the charged id and hands it to a one-shot callback
 * that game code registers with SetCallback. Awake makes the attached instance the shared one and
 * keeps its GameObject across scene loads.
 */
using System;
//计费回调接口
using UnityEngine;

public class AdPayCallback : MonoBehaviour
{

    //回调委托方法
    private Action<int> callback;
	
    private static AdPayCallback mInstance;
    public static string _pay="";
    public static AdPayCallback Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new AdPayCallback();
            }
            return mInstance;
        }

    }


    void Awake()
    {
		Debug.Log("+++AdPayCallback Awake: ");
		mInstance = this;
		DontDestroyOnLoad(this.gameObject);
    }


    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);

        if (!string.IsNullOrEmpty(result))
        {
            String[] reSult = result.Split(',');
            // The result is read as "status,id", and only status "1" passes. So "1,7" calls the
            // callback with 7, while "0,7" does nothing, and so does any result when no callback
            // is set.
            if (reSult[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payId : " + reSult[1]);
                if (callback != null)
                {
                    Debug.Log("+++ callback is not null");
                    callback(Int32.Parse(reSult[1]));
                    // Cleared after one use, so each purchase needs a fresh SetCallback.
                    this.callback = null;
                }
            }
        }
    }

    public static int _id;

    public void SetCallback(Action<int> action) {
        this.callback = action;
    }

    void Update()
    {

    }

}
