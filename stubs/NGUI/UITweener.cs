// Stand-in for NGUI 2: UITweener, the base of tweens; runs once over duration in simulated time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;

	/// <summary>
	/// Advances by deltaTime / duration a frame; at the end it samples the last value, calls
	/// callWhenFinished, and disables itself.
	/// </summary>
	void Update()
	{
		mFactor += (duration > 0f) ? Time.deltaTime / duration : 1f;

		// A little slack so float sums of deltaTime end on the expected frame.
		if (mFactor >= 0.9999f)
		{
			mFactor = 1f;
			OnUpdate(mFactor, true);

			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);

			enabled = false;
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}

	/// <summary>
	/// Runs forward (from -> to) from where the tween now is; the code plays no tween backward.
	/// </summary>
	public void Play(bool forward)
	{
		enabled = true;
	}

	abstract protected void OnUpdate(float factor, bool isFinished);
}
