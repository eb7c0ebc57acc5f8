/*
 * Invulnerable pursuer that rises from below as the player falls behind the level's pace, follows
 * the player's x, turns to face the player and gets louder as it closes in. Each fixed step
 * computes a target height from speed and distance travelled, then moves the body toward it at
 * capped rates.
 */
using UnityEngine;

public class SlowerShip : Spaceship 
{
	#region Params
	private AudioSource m_AudioSource;
	/// <summary>
	/// Target heights: Easy is the lowest and End the highest.
	/// </summary>
	private float Target = Easy;
	private const	float Easy		= -30;
	private const	float Beggin	= -14;
	private const	float Middle	= -11;
	private const	float End		= -8;
	#endregion

	#region Initialisation
	void Awake()
	{
		// A large life plus Shoot ignoring all damage means hits never wear it down.
		m_Life = 100000;
		AwakeSpaceship();
		transform.position = new Vector3(0,Easy,0);
		m_AudioSource = GetComponent<AudioSource>();
		m_AudioSource.volume = 0f;
		m_AudioSource.Play();
	}
	#endregion
	
	#region Life
	public override void Shoot (float damage)
	{
		;
	}
	#endregion

	#region Update
	public override void FixUpdate() 
	{
		base.FixUpdate ();
		NormalState();
	}

	private void NormalState()
	{
		if(Player.Instance == null)
		{
			m_AudioSource.volume = 0;
			return;
		}
		float Distance = (Player.Instance.transform.position - transform.position).magnitude;
		// Silent beyond 15 units; otherwise the volume is the sound setting times 8 / clamp(d - 2,
		// 1, 15). At d = 10 that is 1, and at 3 units or closer it is 8.
		m_AudioSource.volume = Distance > 15? 0 : PlayerPrefs.GetFloat("sound")*(4/Mathf.Clamp(Distance - 2,1,15)*2);

		CalcVerticalTarget();
		if(Target == Easy)
		{
			if(Target-transform.position.y < .5f)
			{
				return;
			}
		}
		Vector3 vOldPosition = transform.position;		
		// The horizontal chase speed is the x gap, capped at 5 units per second.
		vOldPosition += Vector3.right*Mathf.Clamp(Player.Instance.Spaceship.transform.position.x - transform.position.x,-5f,5f)*Time.fixedDeltaTime;
		// Moves down at up to 10 units per second but up at only 3.
		float verticalSpeed = Target < transform.position.y ? 10 : 3;
		vOldPosition += Vector3.up * Mathf.Clamp(Target - transform.position.y,-verticalSpeed,verticalSpeed) * Time.fixedDeltaTime;
		// The position is written to the body directly instead of applying a force.
		rigidbody2D.position = vOldPosition;
		Vector3 directionDebutPlayer = (Player.Instance.transform.position - transform.position);
		float rotationDebut = Mathf.Atan2(directionDebutPlayer.y, directionDebutPlayer.x) * Mathf.Rad2Deg;
		// Subtracting 90 degrees points the ship's up axis at the player.
		transform.rotation = Quaternion.AngleAxis(rotationDebut-90f,Vector3.forward);
	}

	private void CalcVerticalTarget()
	{
		if(BattleField.Instance.CurrentState != BattleField.State.NORMAL)
		{
			Target = Easy;
			return;
		}
		// Speed is compared with distance over 200, then 400, then 500. The first that is not
		// negative gives Easy, Beggin or Middle (the last must be above zero); otherwise the
		// result is End. With speed 5 and distance 1500: 5 - 7.5 < 0 and 5 - 3.75 >= 0, so Beggin.
		float ClassicSpeed = Player.Instance.Speed - BattleField.Instance.DistCurrentLevel()/200;
		if (ClassicSpeed < 0)
		{
			ClassicSpeed = Player.Instance.Speed - BattleField.Instance.DistCurrentLevel()/400;
			if (ClassicSpeed < 0)
			{
				ClassicSpeed = Player.Instance.Speed - BattleField.Instance.DistCurrentLevel()/500;
				if (ClassicSpeed <= 0)
				{
					Target = End;
				}
				else
				{
					Target = Middle;
				}
			}
			else
			{
				Target = Beggin;
			}
		}
		else
		{
			Target = Easy;
		}
		
		// Adds a ±4 bob with a period of about 3.14 seconds of real time.
		Target += Mathf.Sin(Time.realtimeSinceStartup*2)*4; 
	}
	#endregion
}
