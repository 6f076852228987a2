using UnityEngine;

/// <summary>
/// Spins the object around z at mSpeed degrees per second.
/// </summary>
public class MTTween : MonoBehaviour 
{
	public Vector3 mAngle;
	public int mSpeed = 5;
	// Use this for initialization
	void Start () {
		mAngle = new Vector3(0.0f, 0.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		float v = Time.deltaTime * mSpeed;
		mAngle.z += v;
		// Keeps z within 0 to 360 so it doesn't grow without bound.
		mAngle.z %= 360.0f;

		transform.localRotation = Quaternion.Euler(mAngle);
	}
}
