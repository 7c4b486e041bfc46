/*
 * Sizes this object's GUIText font from the smaller screen side divided by Ratio, computed once in
 * Awake and applied on every OnGUI call.
 */
using UnityEngine;

[System.Serializable]
public class UIScale : MonoBehaviour {
public float _oldWidth;
    public float _oldHeight;
    public float _fontSize = 16;
    public float Ratio = 20;
 
    public virtual void Awake () {
        if ((_oldWidth != Screen.width || _oldHeight != Screen.height)) {
            _oldWidth  = Screen.width;
            _oldHeight = Screen.height;
            // For example, a 1920x1080 screen with Ratio 20 gives min 1080 / 20 = 54.
            _fontSize  = Mathf.Min(Screen.width, Screen.height) / Ratio;
        }
    }
 
    public virtual void OnGUI () {
        GetComponent<GUIText>().fontSize = (int) _fontSize;
    }
}
