// Stand-in for iTween: the iTween component (MoveTo, ScaleTo, ScaleFrom, Hash) running over simulated time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
	}

	enum Kind { Move, Scale }

	Kind mKind;
	Vector3[] mPoints;	// world positions (move) or local scales (scale), visited in order
	float[] mLengths;	// length of the path up to each point
	float mTime;
	float mElapsed;
	bool mStopped;
	string mOnComplete;
	string mOnUpdate;
	System.Action mCompleteAction;
	System.Action mUpdateAction;

	/// <summary>
	/// Key, value, key, value ... into a Hashtable.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// Moves in world space along "path" (Vector3[], from the current position when it is not the first
	/// node) or to "position" (Vector3). "speed" (units a second) sets the time from the path length,
	/// else "time" (default 1 s). "oncomplete"/"onupdate" name messages sent to the object; the two
	/// actions are called each update and at the end. Easing is linear.
	/// </summary>
	public static iTween MoveTo(GameObject target, Hashtable args, System.Action onComplete, System.Action onUpdate)
	{
		Vector3 start = target.transform.position;
		Vector3[] points;
		if (args["path"] is Vector3[] path && path.Length > 0)
		{
			if (path[0] == start)
			{
				points = path;
			}
			else
			{
				points = new Vector3[path.Length + 1];
				points[0] = start;
				path.CopyTo(points, 1);
			}
		}
		else
		{
			points = new Vector3[] { start, (args["position"] is Vector3 pos) ? pos : start };
		}

		iTween tween = Launch(target, Kind.Move, points, args["time"] != null ? System.Convert.ToSingle(args["time"]) : 1f);
		if (args["speed"] != null)
		{
			float speed = System.Convert.ToSingle(args["speed"]);
			tween.mTime = (speed > 0f) ? tween.mLengths[tween.mLengths.Length - 1] / speed : 0f;
		}
		tween.mOnComplete = args["oncomplete"] as string;
		tween.mOnUpdate = args["onupdate"] as string;
		tween.mCompleteAction = onComplete;
		tween.mUpdateAction = onUpdate;
		return tween;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Kind.Move, new Vector3[] { target.transform.position, position }, time);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.Scale, new Vector3[] { target.transform.localScale, scale }, time);
	}

	/// <summary>
	/// Jumps to the given scale and tweens back to the current one.
	/// </summary>
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Vector3 current = target.transform.localScale;
		target.transform.localScale = scale;
		Launch(target, Kind.Scale, new Vector3[] { scale, current }, time);
	}

	// A new tween replaces a running one of the same kind on that object, as iTween does.
	static iTween Launch(GameObject target, Kind kind, Vector3[] points, float time)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.mKind != kind || old.mStopped) continue;
			old.mStopped = true;
			old.enabled = false;
			Destroy(old);
		}

		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mPoints = points;
		tween.mLengths = new float[points.Length];
		for (int i = 1; i < points.Length; ++i)
			tween.mLengths[i] = tween.mLengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
		tween.mTime = time;
		return tween;
	}

	void Update()
	{
		if (mStopped) return;

		mElapsed += Time.deltaTime;
		float t = (mTime > 0f) ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		if (t > 0.9999f) t = 1f;
		Apply(t);

		if (!string.IsNullOrEmpty(mOnUpdate)) SendMessage(mOnUpdate, SendMessageOptions.DontRequireReceiver);
		if (mUpdateAction != null) mUpdateAction();

		if (t >= 1f)
		{
			mStopped = true;
			Destroy(this);
			if (!string.IsNullOrEmpty(mOnComplete)) SendMessage(mOnComplete, SendMessageOptions.DontRequireReceiver);
			if (mCompleteAction != null) mCompleteAction();
		}
	}

	// The point at fraction t of the path length.
	void Apply(float t)
	{
		Vector3 p = mPoints[mPoints.Length - 1];
		float total = mLengths[mLengths.Length - 1];
		if (t < 1f && total > 0f)
		{
			float d = t * total;
			int i = 1;
			while (i < mPoints.Length - 1 && mLengths[i] < d) ++i;
			float seg = mLengths[i] - mLengths[i - 1];
			p = (seg > 0f) ? Vector3.Lerp(mPoints[i - 1], mPoints[i], (d - mLengths[i - 1]) / seg) : mPoints[i];
		}

		if (mKind == Kind.Move) transform.position = p;
		else transform.localScale = p;
	}
}
