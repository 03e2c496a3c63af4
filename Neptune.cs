/*
 * Neptune planet component; all data and behaviour come from PlanetBase.
 */
using UnityEngine;

[AddComponentMenu("PlanetScripts/Neptune")]
public class Neptune : PlanetBase 
{
}
