// Stand-in for NGUI's EventDelegate: a callback kept in a list and run by Execute.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate {
	public delegate void Callback();

	Callback mCallback;
	public bool oneShot;

	public EventDelegate(Callback call) {
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName) {
		mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, methodName);
	}

	// A callback on a destroyed component does not run, as in Unity.
	public bool Execute() {
		if (mCallback == null || mCallback.Target is UnityEngine.Object o && o == null) {
			return false;
		}
		mCallback();
		return true;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback, bool oneShot = false) {
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Clear();
		list.Add(del);
		return del;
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
