/*
 * Keeps shared counts of enabled bats and bees and sets the scared state of one band member.
 * Enabling a bat or bee turns the scare on when that kind's count reaches one. Disabling one turns
 * the scare off when that kind's count falls to zero. The member is looked up on the first enable,
 * among PlayerScare objects whose GameObject name equals the band member enum name, ignoring case.
 */
using UnityEngine;

public class EnemyWhoScares : MonoBehaviour
{
	/// <summary>
	/// Static, so every bat and bee in the scene adds to the same two totals.
	/// </summary>
	public static int beesCounter;
	public static int batsCounter = 0;

	public enum Type
	{
		Bat,
		Bee
	}

	[SerializeField]
	private bandEnumerator.BandMembers playerType;

	[SerializeField]
	private Type type;


	[SerializeField,HideInInspector]
	private PlayerScare playerToScare;



	public Type EnemyType 
	{
		get { return type; }
	}

	void OnEnable()
	{
		if 	(playerToScare == null)
		{
			playerToScare = FindPlayerToScare();
			if 	(playerToScare == null)
			{
				// With no matching player, the component removes itself before it is counted.
				Destroy(this);
				return;
			}
		}

		if 	(type == Type.Bat)
			batsCounter++;
		else
			beesCounter++;

		if (batsCounter == 1 || beesCounter == 1)
			playerToScare.SetScared(true);
	}

	void OnDisable()
	{
		// One that found no member to scare removed itself uncounted.
		if 	(playerToScare == null)
			return;

		if 	(type == Type.Bat)
		{
			batsCounter--;
			if 	(batsCounter == 0)
				playerToScare.SetScared(false);
		}
		else
		{
			beesCounter--;
			if 	(beesCounter == 0)
				playerToScare.SetScared(false);
		}
	}

	private PlayerScare FindPlayerToScare()
	{
		PlayerScare[] players 	= FindObjectsOfType<PlayerScare>();
		string typeNameToFind 	= playerType.ToString().ToLower();

		for 	(int i = 0; i < players.Length; i++)
			if 	(IsValidPlayer(players[i].name, typeNameToFind))
				return players[i];

		return null;
	}

	private bool IsValidPlayer(string playerName, string playerTypeName)
	{
		return playerName.ToLower().CompareTo(playerTypeName) == 0;
	}

}
