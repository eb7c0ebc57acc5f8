/*
 * Holds the rank, picture, name and score fields for one friend row; Init only defers to the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelFriend : BaseScript {

	public Text m_Rank;
	public Image m_ProfileImage;
	public Text m_MyName;
	public Text m_Score;

	protected override void Init ()
	{
		base.Init ();	
	}
}
