/*
 * Trigger that kills the player outright: it sets life to zero, destroys the player object and
 * plays the bolt sound.
 */
using UnityEngine;

public class LightningScript : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.GetComponent<Player>() == null)
		{
			return;
		}
		Player.Instance.Spaceship.Life = 0f;
		Destroy(Player.Instance.gameObject);
		SoundManager.PlaySound("Sounds/bolt", 2f);
	}
}
