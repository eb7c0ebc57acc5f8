using UnityEngine;

/// <summary>
/// Each physics step, moves the four child walls to the edges of the main camera's view, using only
/// its bottom-left world corner.
/// </summary>
public class ScaleWalls : BaseScript {

	Transform bw,tw,lw,rw;
	Vector3 lastPos;

	protected override void Init() {
		
		base.Init();
		
		bw = transform.FindChild("BottomWall");
		tw = transform.FindChild("TopWall");
		lw = transform.FindChild("LeftWall");
		rw = transform.FindChild("RightWall");
		lastPos = Vector3.zero;
	}

	private void UpdateArea(){
		Vector3 pos = Camera.main.ViewportToWorldPoint(Vector3.zero);
		// Nothing moves while the corner is unchanged; the zero start forces a first placement
		// unless the corner is the origin.
		if (pos == lastPos)
			return;

		lastPos = pos;
		Vector3 newPos;

		newPos = bw.position;
		newPos.y = pos.y;
		bw.position = newPos;

		newPos = tw.position;
		// Negation mirrors the corner, which assumes a view centered on the world origin.
		newPos.y = -pos.y;
		tw.position = newPos;

		newPos = lw.position;
		newPos.x = pos.x;	
		lw.position = newPos;

		newPos = rw.position;
		newPos.x = -pos.x;
		rw.position = newPos;
	}

	void FixedUpdate () {
		UpdateArea ();
	}
}
