// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of the game's scripts.
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void EngineAwake()
		{
			Callbacks.Call(this, Callbacks.Awake);
		}

		internal override void EngineEnable()
		{
			Callbacks.Call(this, Callbacks.OnEnable);
		}

		internal override void EngineDisable()
		{
			Callbacks.Call(this, Callbacks.OnDisable);
		}

		internal override void EngineDestroy()
		{
			Callbacks.Call(this, Callbacks.OnDestroy);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return CoroutineRunner.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Callbacks.CallForRoutine(this, methodName, value);
			return routine == null ? null : CoroutineRunner.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			CoroutineRunner.Stop(this, c => c.routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			CoroutineRunner.Stop(this, c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			CoroutineRunner.Stop(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			CoroutineRunner.Stop(this, c => true);
		}

		public void Invoke(string methodName, float time)
		{
			CoroutineRunner.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			CoroutineRunner.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			CoroutineRunner.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			CoroutineRunner.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return CoroutineRunner.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return CoroutineRunner.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
