using UnityEngine;

/// <summary>
/// Common purchase logic: subclasses override ActionUpgrade for the effect and ToString for the
/// label, while this class owns the price and the once-only flag.
/// </summary>
public class BaseUpgrade {
	protected Price m_Price;
	protected bool m_IsUpgraded = false;
	protected float m_TimeUpgrading = 5;

	public BaseUpgrade (Price price, float timeUpgrading) {
		m_Price = price;
		m_TimeUpgrading = timeUpgrading;
	}

	public float GetTimeUpgrading(){
		return m_TimeUpgrading;
	}

	public bool IsUpgraded(){
		return m_IsUpgraded;
	}

	public bool CanUpgrade(){
		return m_Price.IsAffordable() && ! m_IsUpgraded;
	}

	public Price GetPrice(){
		return m_Price;
	}

	/// <summary>
	/// Works once; the effect runs before the price is charged, and later calls return false since
	/// the flag is set.
	/// </summary>
	public bool Upgrade() {
		if(CanUpgrade()){
			ActionUpgrade();
			m_IsUpgraded = true;
			m_Price.Buy();
			return true;
		}
		return false;
	}

	/// <summary>
	/// No affordability check, no once-only check and no charge.
	/// </summary>
	public void ForceUpgrade(){
		ActionUpgrade();
		m_IsUpgraded = true;
	}

	protected virtual void ActionUpgrade(){

	}

	public override string ToString(){
		return "No details";
	}
}
