/*
 * Sets a roulette slot's two UI images from m_TypeCase on Start: a label sprite for the crystal
 * amount and an artwork sprite. Sprites are loaded from Resources on first use and cached in
 * static fields that every instance shares. Later slots of the same type reuse the cached sprite
 * instead of loading it again. Each TypeCase picks its own label, while the two largest cases
 * share one artwork.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouletteCase : MonoBehaviour
{
    /// <summary>
    /// Each value picks the label sprite with the matching number under Sprites/Roulette, for
    /// example CASE_500 loads "Sprites/Roulette/500".
    /// </summary>
    public enum TypeCase
    {
        CASE_10,
        CASE_50,
        CASE_100,
        CASE_500,
        CASE_1500,
        CASE_4000
    }
    public Image m_ImageCristals;
    public Image m_ImageTextNbCristals;

	public TypeCase m_TypeCase = TypeCase.CASE_10;

    /// <summary>
    /// Artwork cache holds only five sprites, because CASE_1500 and CASE_4000 share the last one.
    /// </summary>
    protected static Sprite Cristal_01;
    protected static Sprite Cristal_02;
    protected static Sprite Cristal_03;
    protected static Sprite Cristal_04;
    protected static Sprite Cristal_05;

    /// <summary>
    /// Label cache, with one sprite for each of the six TypeCase values.
    /// </summary>
    protected static Sprite TextCristal_01;
    protected static Sprite TextCristal_02;
    protected static Sprite TextCristal_03;
    protected static Sprite TextCristal_04;
    protected static Sprite TextCristal_05;
    protected static Sprite TextCristal_06;

    /// <summary>
    /// The two steps only read m_TypeCase and write different images, so their order does not
    /// matter.
    /// </summary>
    protected void InitCase()
    {
        InitTextNbCristals();
        InitImageCristals();
    }

    protected void InitTextNbCristals()
    {
        if (m_TypeCase == TypeCase.CASE_10)
        {
            // Loads only while the cached static is still empty; a second CASE_10 slot reuses
            // TextCristal_01 without touching Resources.
            if (!TextCristal_01)
                TextCristal_01 = Resources.Load<Sprite>("Sprites/Roulette/10");
            m_ImageTextNbCristals.sprite = TextCristal_01;
        }
        else if (m_TypeCase == TypeCase.CASE_50)
        {
            if (!TextCristal_02)
                TextCristal_02 = Resources.Load<Sprite>("Sprites/Roulette/50");
            m_ImageTextNbCristals.sprite = TextCristal_02;
        }
        else if (m_TypeCase == TypeCase.CASE_100)
        {
            if (!TextCristal_03)
                TextCristal_03 = Resources.Load<Sprite>("Sprites/Roulette/100");
            m_ImageTextNbCristals.sprite = TextCristal_03;
        }
        else if (m_TypeCase == TypeCase.CASE_500)
        {
            if (!TextCristal_04)
                TextCristal_04 = Resources.Load<Sprite>("Sprites/Roulette/500");
            m_ImageTextNbCristals.sprite = TextCristal_04;
        }
        else if (m_TypeCase == TypeCase.CASE_1500)
        {
            if (!TextCristal_05)
                TextCristal_05 = Resources.Load<Sprite>("Sprites/Roulette/1500");
            m_ImageTextNbCristals.sprite = TextCristal_05;
        }
        else if (m_TypeCase == TypeCase.CASE_4000)
        {
            if (!TextCristal_06)
                TextCristal_06 = Resources.Load<Sprite>("Sprites/Roulette/4000");
            m_ImageTextNbCristals.sprite = TextCristal_06;
        }
    }

    /// <summary>
    /// Maps the six case types onto five artwork sprites; a value outside the enum leaves the
    /// image's current sprite unchanged.
    /// </summary>
    protected void InitImageCristals()
    {
        if (m_TypeCase == TypeCase.CASE_10)
        {
            if (!Cristal_01)
                Cristal_01 = Resources.Load<Sprite>("Sprites/Roulette/Gold_01");
            m_ImageCristals.sprite = Cristal_01;
        }
        else if (m_TypeCase == TypeCase.CASE_50)
        {
            if (!Cristal_02)
                Cristal_02 = Resources.Load<Sprite>("Sprites/Roulette/Gold_02");
            m_ImageCristals.sprite = Cristal_02;
        }
        else if (m_TypeCase == TypeCase.CASE_100)
        {
            if (!Cristal_03)
                Cristal_03 = Resources.Load<Sprite>("Sprites/Roulette/Gold_03");
            m_ImageCristals.sprite = Cristal_03;
        }
        else if (m_TypeCase == TypeCase.CASE_500)
        {
            if (!Cristal_04)
                Cristal_04 = Resources.Load<Sprite>("Sprites/Roulette/Gold_04");
            m_ImageCristals.sprite = Cristal_04;
        }
        else if (m_TypeCase == TypeCase.CASE_1500 || m_TypeCase == TypeCase.CASE_4000)
        {
            // Reached for both CASE_1500 and CASE_4000, so both show Gold_05.
            if (!Cristal_05)
                Cristal_05 = Resources.Load<Sprite>("Sprites/Roulette/Gold_05");
            m_ImageCristals.sprite = Cristal_05;
        }
    }

	/// <summary>
	/// Both Image fields must be assigned before Start, since InitCase writes their sprite
	/// directly.
	/// </summary>
	void Start() 
	{
        InitCase();
	}
}
