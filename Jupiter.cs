/*
 * Jupiter planet component; all data and behaviour come from PlanetBase.
 */
using UnityEngine;

[AddComponentMenu("PlanetScripts/Jupiter")]
public class Jupiter : PlanetBase 
{
	
}
