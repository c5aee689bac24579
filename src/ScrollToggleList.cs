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
	void SetActive(int newCurrent)
	{
		var max = screens.Count;

		if(newCurrent < 0)
		{
			newCurrent = max-1;
			return;
		}
		
		if(newCurrent >= max)
		{
			if(onFinished!= null)
			{
				onFinished();
				return;
			}
			newCurrent = 0;
		}

		var oldScreen = screens[current];
		NGUITools.SetActive (oldScreen, false);

		current = newCurrent;
		var newScreen = screens[current];
		NGUITools.SetActive(newScreen, true);

		enabledCallbacks = false;

		progress.value = max > 1 ? (float)current / (max - 1) : 0;

		enabledCallbacks = true;
	}
}
