/*
 * Applies one render depth to every listed particle system.
 */
using UnityEngine;

public class ParticleSystems : MonoBehaviour
{
	public ParticleSystem[] m_particles;

	public void SetDepth(int depth)
	{
		for ( int i = 0; i < m_particles.Length; ++i) Util.SetParticleDepth( m_particles[ i], depth);
	}
}
