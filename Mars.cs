/*
 * Mars planet component; all data and behaviour come from PlanetBase.
 */
using UnityEngine;

[AddComponentMenu("PlanetScripts/Mars")]
public class Mars : PlanetBase 
{
	
}
