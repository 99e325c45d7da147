// Stand-in for Unity's coroutine yield types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, Coroutine); the engine can't be had here.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Waits for that many seconds of the stand-in's (virtual, scaled) game time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A yielded instruction is waited for while keepWaiting is true (checked once a frame).
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	// A running coroutine; yielding it waits until it has finished.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Finished;
		// What the routine waits for since its last step.
		internal int m_YieldFrame;
		internal double m_ResumeTime;
		internal bool m_EndOfFrame;
		internal Coroutine m_WaitingFor;
		// A nested routine (a yielded IEnumerator) that belongs to this one.
		internal Coroutine m_Nested;

		internal Coroutine()
		{
		}
	}
}
