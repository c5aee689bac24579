// Stand-in for NGUI's EventDelegate: a callback kept in a list and run by Execute.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate {
	public delegate void Callback();

	Callback mCallback;
	bool oneShot;

	EventDelegate() {
	}

	public EventDelegate(Callback call) {
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName) {
		mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, methodName);
	}

	// A callback on a destroyed component does not run, as in Unity.
	public void Execute() {
		if (mCallback != null && !(mCallback.Target is UnityEngine.Object o && o == null)) {
			mCallback();
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback, bool oneShot = false) {
		list.Clear();
		list.Add(new EventDelegate(callback) { oneShot = oneShot });
	}

	public static void Execute(List<EventDelegate> list) {
		if (list == null) {
			return;
		}
		foreach (EventDelegate del in list.ToArray()) {
			if (del.oneShot) {
				list.Remove(del);
			}
			del.Execute();
		}
	}
}
