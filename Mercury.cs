/*
 * Mercury planet component; all data and behaviour come from PlanetBase.
 */
using UnityEngine;

[AddComponentMenu("PlanetScripts/Mercury")]
public class Mercury : PlanetBase 
{
	
}
