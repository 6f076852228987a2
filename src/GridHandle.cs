using UnityEngine;

public class GridHandle : MonoBehaviour {

    // Use this for initialization
    void Start() 
    {
        
    }

    // Update is called once per frame
    void Update() {
    
    }

    /// <summary>
    /// Tween callback; the cast throws unless the finished tween is a TweenScale.
    /// </summary>
    void HandleItemFinished(UITweener tween)
    {
        ((TweenScale)tween).cachedTransform.active = false;
    }
}
