/*
 * Component that holds only a level name, m_LevelToLoad, set on each instance.
 */
using UnityEngine;

public class SaveBetweenLevels : MonoBehaviour 
{

	public string	m_LevelToLoad;
}
