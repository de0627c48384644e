/*
 * Keeps one static loot total shared by every instance, loads it from the PlayerPrefs key "Loot"
 * (seeding 1000 on first run), saves after each change, and shows it in the text each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class economyManager : MonoBehaviour
{
	static int loot;
	public Text lootText;
	// Start is called before the first frame update
	void Start()
	{
		loadLoot();
		loadLoot();
	}

	// Update is called once per frame
	void Update()
	{
		if (lootText != null) lootText.text = "" + loot;
	}
	public void addLoot(int i)
	{
		loot += i;
		saveLoot();
	}
	public void subLoot(int i)
	{
		loot -= i;
		// Clamps at zero, so subtracting 50 from 30 stores 0.
		if (loot < 0) loot = 0;
		saveLoot();
	}
	public void saveLoot()
	{
		PlayerPrefs.SetInt("Loot", loot);
	}
	public int getLoot()
	{
		return loot;
	}
	public void loadLoot()
	{
		if (PlayerPrefs.HasKey("Loot")) loot = PlayerPrefs.GetInt("Loot");
		else if (!PlayerPrefs.HasKey("Loot")) {
			loot = 1000; saveLoot();
		}
	}
}
