using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Collections.Generic;
using UnityEngine;

public class ScrollToggleList : MonoBehaviour
{
	public UIProgressBar progress;
	public UIButton prevButton;
	public UIButton nextButton;

	int current = 0;
	public System.Action onFinished;

	List<GameObject> screens = new List<GameObject>();
	
	void AddButton(GameObject item)
	{
		if(item != null)
		{
			screens.Add(item);
			NGUITools.SetActive(item, false);
		}
	}
	
	public void Add(List<GameObject> tutorials)
	{
		foreach(var tutorial in tutorials)
		{
			AddButton(tutorial);
		}

		progress.numberOfSteps = tutorials.Count;
		SetActive(current);


		EventDelegate.Set(prevButton.onClick, Prev);
		EventDelegate.Set(nextButton.onClick, Next);
	}
	
	void Prev()
	{
		SetActive(current - 1);
	}
	
	void Next()
	{
		SetActive(current + 1);
	}

	public void SetScroll(float value)
	{
		var active = (int)(Mathf.Round(value * (progress.numberOfSteps-1)));

		if (enabledCallbacks) 
		{
			SetActive(active);
		}
	}

	bool enabledCallbacks = true;
	void SetActive(int newcurrent)
	{
		var max = screens.Count;

		if(newcurrent < 0)
		{
			newcurrent = max-1;
			return;
		}
		
		if(newcurrent >= max)
		{
			if(onFinished!= null)
			{
				onFinished();
				return;
			}
			newcurrent = 0;
		}

		var oldlst = screens[current];
		NGUITools.SetActive (oldlst, false);

		current = newcurrent;
		var newlst = screens[current];
		NGUITools.SetActive(newlst, true);

		enabledCallbacks = false;

		float value = max > 1 ? (float)current / (max - 1) : 0;
		progress.value = value;

		enabledCallbacks = true;
	}
}
