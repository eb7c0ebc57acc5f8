using UnityEngine;

public class DestroyAtDist : MonoBehaviour {
    
    public float m_Dist = 100000;
	
	// Update is called once per frame
	void FixedUpdate () {

        if (BattleField.Instance.m_CurrentDist < m_Dist)
	    {
            return;
        }

        Destroy(gameObject);
	}
}
