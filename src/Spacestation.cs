/*
 * Boosts the player when a "Launch" trigger event arrives.
 */
using UnityEngine;
using ObjUnity3D;

public class Spacestation : BaseScript
{

	protected override void Init() { 
		base.Init();
		InputManager.Instance.AddListener(this, InputManager.Priority.GAME);
	}
	
	protected override void Destroy() { 
		base.Destroy();
		InputManager.Instance.RemoveListener(this);
	}

	public override void OnEvent( BaseEvent action )
    {
        base.OnEvent(action);
		
		TriggerEvent e = action as TriggerEvent;
		if(e == null || e.Event != "Launch"){ return; }
		
		// Params must parse as a float; "0.5" adds 5 to MultiplierSpeed.
		float multiplier = float.Parse(e.Params);

		Player.Instance.MultiplierSpeed += multiplier * 10f;

		Player.Instance.Spaceship.AddBoost();
    }
	
}
