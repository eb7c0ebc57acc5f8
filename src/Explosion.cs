/*
 * Plays an explosion's particle system for m_TimeExplosion seconds and then stops it. Two seconds
 * after that, it destroys the object. The single timer is reset between the two phases.
 */
using UnityEngine;

public class Explosion : BaseScript
{

  private float m_Time;
  public float m_TimeExplosion = 1f;
  private float m_TimeToDestroyAfterEffect = 2f;

  private ParticleSystem m_Particles;

  protected override void Init()
  {
    base.Init();
    this.m_Particles = this.GetComponent<ParticleSystem>();
    this.m_Time = 0.0f;
  }

  private void Update()
  {
    this.m_Time += Time.deltaTime;
    if (this.m_Particles.isPlaying)
    {
      if (this.m_Time < this.m_TimeExplosion)
        return;
      this.m_Particles.Stop();
      // Restarting the timer makes the two-second countdown begin when the particles stop.
      this.m_Time = 0.0f;
    }
    else
    {
      if (this.m_Time < this.m_TimeToDestroyAfterEffect)
        return;
      Object.Destroy(this.gameObject);
    }
  }
}
