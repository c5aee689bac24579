using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Collections.Generic;
using UnityEngine;

public class ToggleList : MonoBehaviour
{
	public UIToggle togglePrefab;
	public UIButton prevButton;
	public UIButton nextButton;

	int current = 0;
	List<GameObject> toggles = new List<GameObject>();
	
	void Awake()
	{
		NGUITools.SetActive(togglePrefab.gameObject, false);
	}
	
	void AddButton(GameObject item)
	{
		if(item != null)
		{
			var toggle = NGUITools.AddChild(gameObject, togglePrefab.gameObject);
			NGUITools.SetActive(toggle, true);
			
			var toggledObject = toggle.AddComponent<UIToggledObjects>();
			toggledObject.activate = new List<GameObject>(new GameObject[] { item });
			toggledObject.deactivate = new List<GameObject>();
			toggles.Add(toggle);
		}
	}
	
	void UpdatePositions()
	{
		var count = toggles.Count;
		
		float width = 0.038f * 1000;
		float center = count / 2.0f;
		float gap = 50;
		prevButton.transform.localPosition = new Vector3(-1.0f * width - center * width - gap, 0, 0);
		
		var index = 0;
		foreach(var toggle in toggles)
		{
			toggle.transform.localPosition = new Vector3(index * width - center * width, 0, 0);
			index++;
		}
		
		nextButton.transform.localPosition = new Vector3(index * width - center * width + gap, 0, 0);
	}
	
	public void Add(List<GameObject> tutorials)
	{
		foreach(var tutorial in tutorials)
		{
			AddButton(tutorial);
		}
		
		EventDelegate.Set(prevButton.onClick, Prev);
		EventDelegate.Set(nextButton.onClick, Next);
		SetActive(current);
		UpdatePositions();
	}
	
	void Prev()
	{
		current--;
		if(current < 0)
			current = toggles.Count-1;
		SetActive(current);
	}
	
	void Next()
	{
		current++;
		if(current >= toggles.Count)
			current = 0;
		SetActive(current);
	}
	
	void SetActive(int i)
	{
		if (i < toggles.Count && i>=0)
		{
			var active = toggles[i];
			var toggle = active.GetComponent<UIToggle>();
			toggle.value = true;
		}
	}
}
