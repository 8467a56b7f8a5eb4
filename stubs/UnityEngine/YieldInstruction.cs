// Stand-in for Unity's yield instructions (what a coroutine may yield), lets the project's code run here.
// A coroutine that yields a CustomYieldInstruction resumes once keepWaiting is false (WWW is one),
// an AsyncOperation once isDone.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool mDone = true;

		public bool isDone { get { return mDone; } }
	}

	// a running coroutine (what StartCoroutine returns; yield it to wait for it)
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mMethodName;
		internal bool mDone;
		internal Coroutine mParent;		// the coroutine waiting for this one

		// what it waits for
		internal int mKind;
		internal object mWaitFor;
		internal long mStamp;
		internal double mUntil;

		internal Coroutine() { }
	}
}
