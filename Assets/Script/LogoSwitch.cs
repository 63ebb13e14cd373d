/*
 * Holds a logo image plus Android and iOS sprites; Start does nothing with them.
 */
using UnityEngine;
using UnityEngine.UI;
public class LogoSwitch : MonoBehaviour {
    public Image logoImage;
    public Sprite androidSprite;
    public Sprite iosSprite;

    // Use this for initialization
    void Start () {
         
    }
}
