// Stand-in for NGUI 2: UITweener, the base of tweens; runs once over duration in simulated time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public delegate void OnFinished(UITweener tween);

	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	float mDirection = 1f;

	/// <summary>
	/// Waits for delay, then advances by deltaTime / duration a frame; at the end it samples the last
	/// value, calls onFinished and callWhenFinished, and disables itself.
	/// </summary>
	void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) return;

		mFactor += (duration > 0f) ? mDirection * Time.deltaTime / duration : mDirection;

		// A little slack so float sums of deltaTime end on the expected frame.
		if ((mDirection > 0f) ? mFactor >= 0.9999f : mFactor <= 0.0001f)
		{
			mFactor = (mDirection > 0f) ? 1f : 0f;
			OnUpdate(mFactor, true);

			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);

			// A callback may have played the tween again.
			if ((mFactor == 1f && mDirection > 0f) || (mFactor == 0f && mDirection < 0f)) enabled = false;
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}

	/// <summary>
	/// Runs forward (from -> to) or backward from where the tween now is.
	/// </summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	abstract protected void OnUpdate(float factor, bool isFinished);
}
