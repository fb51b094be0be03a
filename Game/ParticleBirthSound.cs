/*
 * Plays the "boom" effect sound once per burst of the attached particle system, detected as the
 * live particle count rising and then falling again.
 */
using UnityEngine;

public class ParticleBirthSound : RHMonoBehaviour
{
	private ParticleSystem m_particle;
	
	public string SoundName {
		get;
		protected set;
	}

    private int _numberOfParticles = 0;

    public enum Status { Wait = 0, Show = 1 };

    private Status status = Status.Wait;

	void Start ()
	{
		m_particle = cacheGameObject.GetComponent<ParticleSystem>();
	}

	void Update()
	{
		if(m_particle)
		{
            int count = m_particle.particleCount;

            // Example: count goes 0 to 12, which records 12 and enters Show; when it later drops
            // to 8 the sound plays and the state resets to Wait.
            if (status == Status.Show
                && count < _numberOfParticles)
            {
                _numberOfParticles = 0;
                status = Status.Wait;

                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "boom");
            }
            else if (status == Status.Wait
                && count > _numberOfParticles)
            {
                status = Status.Show;
                _numberOfParticles = count;
            }
        }
	}

}
