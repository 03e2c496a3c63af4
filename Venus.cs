/*
 * Venus planet component; all data and behaviour come from PlanetBase.
 */
using UnityEngine;

[AddComponentMenu("PlanetScripts/Venus")]
public class Venus : PlanetBase 
{
}
