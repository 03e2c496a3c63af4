/*
 * Keeps one shared item manager that counts health and attack buffs, applies them to a battle, and
 * sometimes spawns a buff pickup where an enemy died.
 */
using UnityEngine;

[AddComponentMenu("Utils/ItemManager")]
public class ItemManager : MonoBehaviour
{
	//Singleton
	private static ItemManager mInstance;
	public static ItemManager Instance
	{
		get
		{
			// Lookup order: cached instance, then a scene object named _ItemManager, then a new
			// copy of the ItemManager prefab renamed so later lookups find it.
			if (mInstance == null)
			{
				GameObject _StaticObject = GameObject.Find("_ItemManager");
				if (_StaticObject == null)
				{
					GameObject _DynamicGameObject = Instantiate(ObjectManager.LoadResource("Prefabs/", "ItemManager")) as GameObject;
					_DynamicGameObject.name = "_ItemManager";
					mInstance = _DynamicGameObject.GetComponent<ItemManager>();
				}
				else
				{
					mInstance = _StaticObject.GetComponent<ItemManager>();
				}
			}
			return mInstance;
		}
	}
	
	void Awake()
	{
		mInstance = this;
	}
	
	public GameObject[] buffs;
	int mHealthBuffs;
	int mAttackBuffs;
	
	public void AddHealthBuff(int buff)
	{
		mHealthBuffs += buff;
	}
	
	public void AddAttackBuff(int buff)
	{
		mAttackBuffs += buff;
	}
	
	public void UseHealthBuff(BattleController battle)
	{
		mHealthBuffs--;
		battle.playerBar.increase = true;
		float current = battle.playerBar.amount;
		// Heals by 20 percent of the current amount, not of the maximum: 0.5 becomes 0.6.
		float heal = battle.playerBar.amount * 0.2f;
		float total = current + heal;
		battle.playerBar.amount = total;
	}
	
	public void UseAttackBuff(BattleController battle)
	{
		mAttackBuffs--;
		battle.damageModifier = 1.4f;
	}
	
	public int GetNumAttackBuffs()
	{
		return mAttackBuffs;
	}
	
	public int GetNumHealthBuffs()
	{
		return mHealthBuffs;
	}
	
	public void SpawnItem(Transform location)
	{
		int which = UnityEngine.Random.Range(0, 5);
		int chance = UnityEngine.Random.Range(0, 20);
		// Only a roll of 19 spawns, 1 in 20; a which of 3 or 4 picks buffs[0], 0 to 2 picks
		// buffs[1].
		if (chance > 18)
		{
			GameObject spawn = Instantiate(which > 2 ? buffs[0] : buffs[1]) as GameObject;
			spawn.transform.parent = location.parent;
			spawn.transform.localPosition = location.localPosition;
		}
	}
}
