/*
 * SelfDestruct empties the given bar by setting its amount to zero.
 */
using UnityEngine;

[AddComponentMenu("PlanetScripts/Saturn")]
public class Saturn : PlanetBase 
{
	public void SelfDestruct(BarValueInterpolator bar)
	{
		bar.amount = 0f;
	}
}
