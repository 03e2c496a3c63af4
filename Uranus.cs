/*
 * Gives Uranus a rotating display name drawn from a fixed list filled at Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("PlanetScripts/Uranus")]
public class Uranus : PlanetBase 
{
	//Just for fun we list a few hard coded names
	int mNameIndex = 0;
	List<string> names = new List<string>();
	
	void Start()
	{
		names.Add("Urajerk");
		names.Add("Fart Bubble");
		names.Add("Butts McGee");
		names.Add("Mike Rotch");
		names.Add("Seymour Buttz");
		names.Add("Urdumb");
		names.Add("Hugh Jass");
		names.Add("Sunaru");
		names.Add("Anita Bath");
		names.Add("Ima Weiner");
		names.Add("Bea O'Problem");
	}
	
	public string GetName()
	{
		StartCoroutine(RandomName());
		// Returns the current name; the coroutine only changes mNameIndex on a later frame, so
		// each call shows the name picked by the call before.
		return names[mNameIndex];
	}
	
	IEnumerator RandomName()
	{
		int temp = 0;
		int index = Random.Range(0, names.Count);
		while(temp < 1)
		{
			if (temp > 1)
			{
				break;
			}
			
			// Rerolls once per frame until the pick differs from the current index.
			if (index != mNameIndex)
			{
				temp = 2;
			}
			else
			{
				index = Random.Range(0, names.Count);
			}
			
			yield return null;
		}
		
		mNameIndex = index;
	}
}
