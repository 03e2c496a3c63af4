/*
 * Tunes Earth's attack table to the opponent planet before a single-player battle: it sets the
 * damage of the first two attacks and the extra damage of the second, then either blanks later
 * attack names or sets the fourth attack's damage.
 */
using UnityEngine;

[AddComponentMenu("PlanetScripts/Earth")]
public class Earth : PlanetBase 
{
	public void DoSinglePlayerAttackDamage(PlanetBase.Planet type)
	{
		// Earth and Max have no case, so the table keeps its inspector values; every case touches
		// slot 3, so attacks needs at least four entries.
		switch(type)
		{
		case PlanetBase.Planet.Mercury:
			attacks[0].attackDamage = 0.25f;
			attacks[1].attackDamage = 0.25f;
			attacks[1].additionalDamage = 0.125f;
			// An empty name makes PlanetBase.GetAttackName report N/A, so against Mercury and
			// Venus only two attacks stay named.
			attacks[2].attackName = string.Empty;
			attacks[3].attackName = string.Empty;
			break;
		case PlanetBase.Planet.Venus:
			attacks[0].attackDamage = 0.33f;
			attacks[1].attackDamage = 0.33f;
			attacks[1].additionalDamage = 0.22f;
			attacks[2].attackName = string.Empty;
			attacks[3].attackName = string.Empty;
			break;
		case PlanetBase.Planet.Mars:
			attacks[0].attackDamage = 0.4f;	
			attacks[1].attackDamage = 0.4f;
			attacks[1].additionalDamage = 0.3f;
			attacks[3].attackName = string.Empty;
			break;
		case PlanetBase.Planet.Jupiter:
			attacks[0].attackDamage = 0.38f;
			attacks[1].attackDamage = 0.38f;
			attacks[1].additionalDamage = 0.30f;
			attacks[3].attackName = string.Empty;
			break;
		case PlanetBase.Planet.Saturn:
			attacks[0].attackDamage = 0.4f;
			attacks[1].attackDamage = 0.4f;
			attacks[1].additionalDamage = 0.33f;
			attacks[3].attackName = string.Empty;
			break;
		case PlanetBase.Planet.Uranus:
			attacks[0].attackDamage = 0.45f;
			attacks[1].attackDamage = 0.45f;
			attacks[1].additionalDamage = 0.4f;
			attacks[3].attackDamage = 0.55f;
			break;
		case PlanetBase.Planet.Neptune:
			attacks[0].attackDamage = 0.44f;
			attacks[1].attackDamage = 0.44f;
			attacks[1].additionalDamage = 0.39f;
			attacks[3].attackDamage = 0.53f;
			break;
		case PlanetBase.Planet.Pluto:
			attacks[0].attackDamage = 0.45f;
			attacks[1].attackDamage = 0.45f;
			attacks[1].additionalDamage = 0.4f;
			attacks[3].attackDamage = 0.5f;
			break;
		}
	}
}
