using UnityEngine;

//This class is really just a big pile of data, functions and enums.
[AddComponentMenu("PlanetScripts/PlanetBase")]
public class PlanetBase : MonoBehaviour 
{
	public enum Type
	{
		None,
		Inner,
		Middle,
		Outer
	};

	public enum Planet
	{
		Mercury,
		Venus,
		Earth,
		Mars,
		Jupiter,
		Saturn,
		Uranus,
		Neptune,
		Pluto,
		/// <summary>
		/// Max is a count marker, not a planet.
		/// </summary>
		Max
	};

	public enum ModifierType
	{
		Charge,
		LoseTurn,
		LastingEffect,
		Damage,
		Max
	};
	
	[System.Serializable]//Allows serialization of this class, so it can be accessible in the Inspector
	public class Attacks
	{
		public string attackName;
		public float attackDamage;
		public float additionalDamage;
		public PlanetBase.ModifierType[] modifier;
		public int coolDown;
		public int doesDamageFor;
		/// <summary>
		/// Defaults to 1.0, which GetDamageModifier turns into a modifier of 0.
		/// </summary>
		public float reduceDamageBy = 1.0f;
	};
	public Type type;
	public Planet planet;
	public Sprite sprite;
	public Attacks[] attacks;
	
	//Constant data that is hard coded in for a reason.
	Rect earth = new Rect(9, 330, 325, 327);
	/// <summary>
	/// Pixel rectangles in the sprite sheet, as x, y, width and height. The front view is used in
	/// the boss position and the back view in the player position.
	/// </summary>
	Rect earthBack = new Rect(340, 330, 325, 327);	
	Rect jupiter = new Rect(562, 450, 447, 418);
	Rect jupiterBack = new Rect(562, 947, 447, 418);
		
	Vector3 bossScale = new Vector3(0.4f, 0.4f, 1f);
	Vector3 playerScale = new Vector3(0.6f, 0.6f, 1f);
	/// <summary>
	/// The negative x mirrors Saturn horizontally in the player position.
	/// </summary>
	Vector3 playerSaturnScale = new Vector3(-0.6f, 0.6f, 1f);
	Vector3 bossJupiterPos = new Vector3(-0.7f, -0.7f, 0f);
	Vector3 bossSaturnPos = new Vector3(-1.3f, -0.5f, 0f);
	Vector3 playerJupiterPos = new Vector3(0.7f, 0.7f, 0f);
	Vector3 playerSaturnPos = new Vector3(1.3f, 0.5f, 0f);
		
	//This function sets the boss image as a sprite - required for map and planet info
	public void SetPlanetSprite(Planet type, bool isInBossPosition)
	{
		// A null sprite skips the transform changes. The switch below still passes it to SetSprite
		// for Earth and Jupiter.
		if (sprite != null)
		{
			if (isInBossPosition)
			{
				sprite.transform.localScale = bossScale;
				
				// Planets other than Jupiter and Saturn keep their current position.
				if (type == Planet.Jupiter)
				{
					sprite.transform.localPosition = bossJupiterPos;
				}
				else if (type == Planet.Saturn)
				{
					sprite.transform.localPosition = bossSaturnPos;
				}
			}
			else
			{
				if (type == Planet.Saturn)
				{
					sprite.transform.localScale = playerSaturnScale;
					sprite.transform.localPosition = playerSaturnPos;
				}
				else if (type == Planet.Jupiter)
				{
					// Jupiter's player scale is left unchanged; only its position moves.
					sprite.transform.localPosition = playerJupiterPos;
				}
				else 
				{
					sprite.transform.localScale = playerScale;
				}
			}
		}
		
		switch(type)
		{
		case Planet.Earth:
			if (isInBossPosition)
			{
				SetSprite(sprite, earth);
			}
			else
			{
				SetSprite(sprite, earthBack);
			}
			break;
		case Planet.Jupiter:
			if (isInBossPosition)
			{
				SetSprite(sprite, jupiter);
			}
			else
			{
				SetSprite(sprite, jupiterBack);
			}
			break;
		}
	}
	
	//Gets attack name from index
	public string GetAttackName(int attack)
	{
		// An empty name is shown as "N/A".
		if (attacks[attack].attackName == string.Empty)
		{
			return "N/A";
		}
		
		return attacks[attack].attackName;
	}
	
	//Gets attack damage from index
	public float GetAttackDamage(int attack)
	{
		return attacks[attack].attackDamage;
	}
	
	//Gets additional attack damage from index
	public float GetAdditionalAttackDamage(int attack)
	{
		return attacks[attack].additionalDamage;
	}
	
	//Gets which modifier this attack has
	public bool GetAttackModifier(int attack, ModifierType type)
	{
		bool result = false;
		
		// An empty modifier array skips the loop and returns false. The array must not be null.
		for (int i = attacks[attack].modifier.Length, j = 0; i > 0 && j < i;j++)
		{
			if (attacks[attack].modifier[j] == type)
			{
				result = true;
			}
		}
		
		return result;
	}
	
	//Gets the cool down from attack index
	public int GetCoolDown(int attack)
	{
		return attacks[attack].coolDown;
	}
	//How long this attack lasts for
	public int GetDamageLastsFor(int attack)
	{
		return attacks[attack].doesDamageFor;
	}
	
	//Gets the damage modifier from attack index
	public float GetDamageModifier(int attack)
	{
		// Returns the offset from 1.0. For example, a reduceDamageBy of 0.8 gives -0.2.
		return attacks[attack].reduceDamageBy - 1.0f;
	}
	
	//Used in math functions when a 10% damage or shield modifier is in play
	public float GetPlanetTypeModifer(bool negative)
	{
		if (negative)
		{
			return -0.1f;
		}
		
		return 0.1f;
	}
	
	//Function to set the sprite with uvs
	void SetSprite(Sprite sprite, Rect uvs)
	{
		sprite.SetUVsFromPixelCoords(uvs);
		sprite.SetLowerLeftPixel((int)uvs.x, (int)uvs.y);
		sprite.SetPixelDimensions((int)uvs.width, (int)uvs.height);
		sprite.UpdateUVs();
	}
}
