/*
 * Each time this object is enabled, switches to character index 0 when a manager object is set,
 * then refills every listed player's health to its maximum.
 */
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;

public class enabler : MonoBehaviour
{
	public GameObject mang;
	public TimerCounter tq;
	public CharacterHealth[] players;
        // Start is called before the first frame update
        void Start()
	{

	}
	private void OnEnable()
	{
		if (mang != null)
			mang.GetComponent<CharachterSwithcer>().SwitchChar(0);
		foreach (var item in players)
		{
			item.Health = item.MaxHealth;
		}
	}
	private void OnDisable()
	{
	}
}
