/*
 * Base for gun upgrades. It holds the gun an upgrade belongs to and the upgrade's index in a
 * static template list, and offers apply and undo hooks for subclasses. Static helpers price a
 * gun's next upgrade slot and create upgrades by cloning a template. The gun and index are set on
 * the copy, so the templates themselves never get a gun.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Nanotechnology
{
	#region Members   
	/// <summary>
	/// Slot prices in order: a gun's nth upgrade costs the nth entry.
	/// </summary>
	public static List<Price> m_Prices = new List<Price>() 
	{ 
		new Price(50), 
		new Price(150), 
		new Price(300), 
		new Price(500), 
		new Price(800)
	};

	protected Gun m_Gun;

	private int m_IndexNano;
	
	/// <summary>
	/// Built once with the class's statics, so each template's localized text is fixed then and
	/// copied into every clone.
	/// </summary>
	private static List<Nanotechnology> RandomNano = new List<Nanotechnology>()
	{
		new NanoSpeedAttack(0.1f),
		new NanoSpeedAttack(0.2f),
		new NanoSpeedAttack(0.3f),
		new NanoDamage(0.1f),
		new NanoDamage(0.25f),
		new NanoDamage(0.5f),
		new NanoDamage(0.75f),
		new NanoDamage(1.0f),
		new NanoLife(0.1f),
		new NanoLife(0.2f),
		new NanoLife(0.3f),
		new NanoRegenEnergy(0.1f),
		new NanoRegenEnergy(0.2f),
		new NanoRegenEnergy(0.3f),
		new NanoSpeed(0.1f),
		new NanoSpeed(0.2f),
		new NanoSpeed(0.3f),
		new NanoMove(0.1f),
		new NanoMove(0.2f),
		new NanoMove(0.3f)
	};
	#endregion
	#region Properties
	public int IndexNano {
		get {
			return m_IndexNano;
		}
	}
	#endregion
	#region Constructors
	protected Nanotechnology()
	{
	}
	
	protected Nanotechnology(Nanotechnology nano)
	{
		m_Gun = nano.m_Gun;
		m_IndexNano = nano.m_IndexNano;
	}
	
	protected Nanotechnology(Gun gun)
	{
		m_Gun = gun;
	}
	#endregion
	#region Virtual Methods
	public virtual Nanotechnology Clone()
	{
		return new Nanotechnology(this);
	}
	
	public virtual void ActionNanotechnology()
	{
	}
	
	public virtual void UndoActionNanotechnology()
	{
	}
	
	public override string ToString()
	{
		return "None";
	}
	#endregion
	#region Static Methods
	public static Price GetPriceNextNano(Gun gun)
	{
		// Example: a gun with 2 upgrades gets 300. With 5 or more, null is returned.
		if (m_Prices.Count <= gun.m_Nanotechnology.Count)
			return null;
		else
			return m_Prices[gun.m_Nanotechnology.Count];
	}

	public static Nanotechnology GetRandomNanotechnology(Gun gun)
	{
		// The integer Random.Range excludes its max, so the index is 0 to 19 over the 20
		// templates.
		return GetNanoFromIdx(gun, UnityEngine.Random.Range(0, RandomNano.Count));
	}

	public static Nanotechnology GetNanoFromIdx(Gun gun, int idx)
	{
        Nanotechnology nano = RandomNano[idx].Clone();
		nano.m_Gun = gun;
		// Exposed through IndexNano; passing it back here with the same gun yields an equivalent
		// upgrade.
		nano.m_IndexNano = idx;
		return nano;
	}
	
	#endregion   
}
