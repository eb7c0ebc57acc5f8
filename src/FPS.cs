/*
 * Averages the frame rate over updateInterval windows and shows it when m_FPSimage is active.
 * While not optimized, each window's value goes into a rolling list of ten. A mean below 20 saves
 * the "optimization" preference and sets Player.IsOptimized, which ends further checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FPS : BaseScript
{
    private const float m_MinMoyFPS = 20;
	
	public Image m_FPSimage;

    Text m_TextFPS;
    string m_FPS;
	
	float accum = 0f;
	int frames = 0;
	float timeleft;
	public float updateInterval = 0.5f;

	List<float> moy = new List<float> (10);
	int m_NbCalc = 0;
	int m_TimeToPopUp = 5;
		
	protected override void Init()
	{
		base.Init ();
		
		m_FPSimage.gameObject.SetActive(false);
		m_TextFPS = m_FPSimage.GetComponentInChildren<Text>();
		timeleft = updateInterval;
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's rate, scaled by Time.timeScale.
		accum += Time.timeScale / Time.deltaTime;
		frames++;

		if (timeleft <= 0.0)
		{
            float fps = accum / frames;
            m_FPS = ((int)fps).ToString();
			if (!Player.IsOptimized)
			{
				CheckPerformance(fps);
			}
			
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
		
        if (m_FPSimage.IsActive())
		{
			if (m_TextFPS.text != m_FPS)
				m_TextFPS.text = m_FPS;
		}
	}
	
	void CheckPerformance(float fps)
	{
		moy.Add(fps);
		// Keeps only the latest ten samples.
		if (moy.Count > 10)
		{
			moy.RemoveAt(0);
		}
		
		// Needs ten windows, about five seconds at 0.5, before judging.
		if (moy.Count < 10)
			return;
			
		float moyFPS = 0;
		foreach (var v in moy)
		{
			moyFPS += v;	
		}
		
		moyFPS /= moy.Count;
		if (moyFPS < m_MinMoyFPS)
		{
			Debug.LogWarning("lowFPS !");
			Debug.LogWarning("Optimization Mode activé !");
			PlayerPrefs.SetInt("optimization", 1);
			Player.IsOptimized = true;
		}
	}
}
