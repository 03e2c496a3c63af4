/*
 * Declassify zeroes Pluto's fourth attack damage, sets cooldown 100, bar to 0.02.
 */
using UnityEngine;

[AddComponentMenu("PlanetScripts/Pluto")]
public class Pluto : PlanetBase 
{
	public void Declassify(BarValueInterpolator bar)
	{
		attacks[3].attackDamage = 0f;
		attacks[3].coolDown = 100;
		bar.amount = 0.02f;
	}
}
