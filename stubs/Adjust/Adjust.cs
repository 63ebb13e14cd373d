// Stands in for the Adjust SDK component (com.adjust.sdk.Adjust): added as a manager, it only logs that it started; no events are sent.
using UnityEngine;

namespace com.adjust.sdk
{
    public class Adjust : MonoBehaviour
    {
        void Awake()
        {
            Debug.Log("Adjust: started (stand-in, nothing is sent)");
        }
    }
}
