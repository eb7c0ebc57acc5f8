/*
 * Builds a vertical roulette strip of prize cases inside a scrolling parent and spins it. Start
 * takes the parent's ScrollRect and builds two identical runs of 100 cases from a prefab. It then
 * sizes itself to hold them and shifts itself by its height difference from the parent. Launch
 * needs Start to have stored the ScrollRect first.
 */
using UnityEngine;


using SmartLocalization;

using UnityEngine.UI;

public class Roulette : MonoBehaviour
{
	ScrollRect m_ScrollRect;

	public float m_DecelerateValue = 1.0f;

	protected void GenerateCases() {

		GameObject lRouletteCase = Resources.Load<GameObject> ("Prefabs/RouletteCase");
		GameObject lClonCase = null;

		float lStartH = 0;

		for (int i = 0; i < 100; i++) {
			lClonCase = Instantiate(lRouletteCase) as GameObject;

			RouletteCase lRC = lClonCase.GetComponent<RouletteCase>();

			// Later checks override earlier ones. For example, i=5 starts as CASE_50 (odd), then
			// (5-5)%20==0 makes it CASE_500, and i=9 ends as CASE_1500.
			if (i%2 == 0)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_10;

			if (i%2 == 1)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_50;

			if ((i-3)%10 == 0)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_100;

			if ((i-5)%20 == 0)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_500;

			if (i == 7)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_4000;

			if (i == 9 || i == 49)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_1500;

			RectTransform lRT = lRC.GetComponent<RectTransform>();
			lRT.SetParent(transform);

			// Cases sit two heights apart: with height h, i=0 is at -h and i=1 at -3h.
			lRT.anchoredPosition = new Vector2(0,  -(lRT.rect.height*2*i) - lRT.rect.height);

			lStartH += lRT.rect.height*2;
		}

		// The second run starts below the first, which spans 100 × 2h.
		float lGap = lStartH;

		for (int i = 0; i < 100; i++) {
			lClonCase = Instantiate(lRouletteCase) as GameObject;

			RouletteCase lRC = lClonCase.GetComponent<RouletteCase>();

			if (i%2 == 0)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_10;
			
			if (i%2 == 1)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_50;
			
			if ((i-3)%10 == 0)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_100;
			
			if ((i-5)%20 == 0)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_500;
			
			if (i == 7)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_4000;
			
			if (i == 9 || i == 49)
				lRC.m_TypeCase = RouletteCase.TypeCase.CASE_1500;

			RectTransform lRT = lRC.GetComponent<RectTransform>();
			lRT.SetParent(transform);

			lRT.anchoredPosition = new Vector2(0,  -lGap - (lRT.rect.height*2*i) - lRT.rect.height);
			lStartH += lRT.rect.height*2;
		}

		RectTransform lRTP = GetComponent<RectTransform>();
		// The final height is 200 × 2h, covering both runs.
		lRTP.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lStartH);

		lRTP.anchoredPosition = new Vector2(0,  lRTP.anchoredPosition.y - (lRTP.rect.height-transform.parent.GetComponent<RectTransform>().rect.height));

	}

	public void Launch() {
		Debug.LogWarning("Launch!");

		RectTransform lRTP = GetComponent<RectTransform>();
		// Lines up the strip's midpoint with the parent's midpoint before the spin.
		lRTP.anchoredPosition = new Vector2(0,  -(lRTP.rect.height*0.5f) + transform.parent.GetComponent<RectTransform>().rect.height*0.5f );

		m_ScrollRect.velocity = new Vector2 (0, 60000);
	}
    // Use this for initialization
    void Start ()
    {
		m_ScrollRect = transform.parent.GetComponent<ScrollRect>();

		GenerateCases();
    }

	// Update is called once per frame
	void Update () {

	}

}
