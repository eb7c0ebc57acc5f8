/*
 * A button that opens or closes the gun shop, or opens the ship upgrade screen when
 * m_IsOpenSpaceship is set. It listens to input at WAREHOUSE_BUTTON priority. A left press inside
 * the collider bounds, released within 0.5 units, counts as a click. The click toggles the shop
 * and swaps this object for its counterpart, Opener or Closer. FixedUpdate also swaps the pair
 * when the shop state changes elsewhere.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Menu/OpenArmoryButton")]
public class OpenArmoryButton : BaseScript 
{ 
	#region Members
	public bool m_IsOpenArmory = true;
	public bool m_IsOpenSpaceship;
	public GameObject Opener;
	public GameObject Closer;
	private Vector2 posMouse;
	private bool m_IsClickingButton = false;
	#endregion
	
	#region Unity Methods
	protected override void Init()
	{
		base.Init();
		InputManager.Instance.AddListener(this, InputManager.Priority.WAREHOUSE_BUTTON);
	}
	
	protected override void Destroy()
	{
		base.Destroy();
		InputManager.Instance.RemoveListener(this);
	}

	void FixedUpdate()
	{
		if (m_IsOpenSpaceship)
			return;

		// Keeps the pair in step: an open button hides itself and shows Closer once the shop is
		// active, and the close button does the reverse.
		if (m_IsOpenArmory && GunShop.Instance.m_IsActive && this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
			Closer.SetActive(true);
		}
		if (!m_IsOpenArmory && !GunShop.Instance.m_IsActive && this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
			Opener.SetActive(true);
		}
	}
	#endregion
	
	#region Input Action Methods
	public override void OnEventBegin( ActionEvent action )
	{
		base.OnEventBegin( action );
		
		if ( action.Action != InputManager.Action.MOUSE_LEFT )
			return;
		
		posMouse = action.Position;
		// Cleared on every left press, so a press outside the bounds cancels any earlier claim.
		m_IsClickingButton = false;
		
		if( !collider2D.bounds.Contains( posMouse ) )
			return;
		
		m_IsClickingButton = true;
		
		action.Invalidate();
	}
	
	public override void OnEventEnd( ActionEvent action )
	{
		base.OnEventEnd( action );
		
		if (action.Action != InputManager.Action.MOUSE_LEFT)
			return;
		
		if (!m_IsClickingButton)
			return;
		
		// A release more than 0.5 units from the press counts as a drag and is ignored.
		if ((action.Position-posMouse).magnitude > 0.5f)
			return;
		
		m_IsClickingButton = false;
		
		action.Invalidate();

		SoundManager.PlaySound("Sounds/click1");

		if (!m_IsOpenSpaceship)
		{
			if (m_IsOpenArmory)
	        {
				GunShop.Instance.Activate();
				Closer.SetActive(true);
        	}
        	else
            {
	            GunShop.Instance.Deactivate();
				Opener.SetActive(true);
			}

			// Hides itself after showing its counterpart, so only one button of the pair is
			// visible.
			this.gameObject.SetActive(false);
		}
		else
			GunShop.Instance.OpenUpgradeShipGUI();
	}
	#endregion
}
