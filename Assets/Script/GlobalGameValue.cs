/*
 * Scene-wide game settings. The instance getter searches the scene while its cached value is null,
 * then keeps what it finds; it returns null if no such object exists.
 */
using UnityEngine;

public class GlobalGameValue : MonoBehaviour {

    public bool isDailyLevel = false;

    public float gameAniDelayTime;

    public int worldCount;

    private static GlobalGameValue _instance;
    public static GlobalGameValue instance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType<GlobalGameValue>();
            return _instance;
        }
    }
}
