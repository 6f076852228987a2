// Stand-in for the Unity engine (UnityEngine): YieldInstruction, Coroutine, WaitForSeconds, SendMessageOptions and attributes.
using System;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool m_done;
		internal Coroutine() { }
	}

	// Waits that many seconds of scaled game time (Time.time).
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	// AddComponent adds the required component first when it is missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
