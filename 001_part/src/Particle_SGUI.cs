/*
 * Plays this object's particle system whenever SetData is called. The argument is ignored, and
 * GUIStart replaces any assigned system with the one on the same object.
 */
using UnityEngine;

[System.Serializable]
public class Particle_SGUI : SGUIBase
{
	public ParticleSystem particle;
	
	public override void GUIStart()
	{
		particle = GetComponent(typeof(ParticleSystem)) as ParticleSystem;
	}
	
	public override void SetData(object obj)
	{
		// play particle
		if (particle != null)
		{
			particle.Play();
		}
	}
	
	public override object GetData()
	{
		return 0;
	}
}
