/*
 * Plays sounds for a ParticleSystem by comparing its live particle count with the previous frame's
 * count. A rise counts as a launch and plays the shoot group. A fall counts as an explosion and
 * plays the explode group, plus the crackle group with crackleDelayTime as its delay. Each sound
 * gets a random volume and pitch within its min and max range. A group plays only when its name is
 * not empty.
 */
using UnityEngine;

public class particleSound : MonoBehaviour
{
	public string shootGroupName;
	private bool haveShootSound;
	public float shootPitchMin = 0.75f;
	public float shootPitchMax = 1.25f;
	public float shootVolMin = 0.05f;
	public float shootVolMax = 0.1f;
	
	public string explodeGroupName;
	private bool haveExplodeSound;
	public float explodePitchMin = 0.75f;
	public float explodePitchMax = 1.25f;
	public float explodeVolMin = 0.05f;
	public float explodeVolMax = 0.1f;
	
	public string crackleGroupName;
	private bool haveCrackleSound;
	public float cracklePitchMin = 0.75f;
	public float cracklePitchMax = 1.25f;
	public float crackleVolMin = 0.05f;
	public float crackleVolMax = 0.1f;
	public float crackleDelayTime = 1.0f;
	
	
	private ParticleSystem myParticles;
	private int numParticles;
	// Use this for initialization
	void Start ()
	{
		myParticles = GetComponent<ParticleSystem>();
		
		if (shootGroupName != string.Empty)
		{
			haveShootSound = true;
		}
		
		if (explodeGroupName != string.Empty)
		{
			haveExplodeSound = true;
		}
		
		if (crackleGroupName != string.Empty)
		{
			haveCrackleSound = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Checked again every frame so that names assigned after Start are picked up; the flags
		// are set here and never cleared.
		if (shootGroupName != string.Empty)
		{
			haveShootSound = true;
		}
		
		if (explodeGroupName != string.Empty)
		{
			haveExplodeSound = true;
		}
		
		if (crackleGroupName != string.Empty)
		{
			haveCrackleSound = true;
		}
		
		if (!myParticles)
		{
			return;
		}
		
		int tParticles = myParticles.particleCount;
		
		// Only the net change counts, so equal births and deaths in one frame play nothing; 40 to
		// 35 plays explode, and 35 to 50 plays launch.
		if (tParticles < numParticles)
		{
			explode();
		}
		else
		{	if (tParticles > numParticles)
			{
				launch ();
			}
		}
		
		// Stored after the comparison, so the next frame is compared against this one.
		numParticles = tParticles;
	}
	
	void launch()
	{
		if (haveShootSound)
		{
			float tVol = Random.Range (shootVolMin, shootVolMax);
			float tPitch = Random.Range (shootPitchMin, shootPitchMax);
			float tDelay = 0.0f;
			soundManager.Instance.PlaySoundAndForget (shootGroupName, tVol, tPitch, tDelay);
		}
	}
	
	void explode()
	{
		if (haveExplodeSound)
		{
			float tVol = Random.Range (explodeVolMin, explodeVolMax);
			float tPitch = Random.Range (explodePitchMin, explodePitchMax);
			float tDelay = 0.0f;
			soundManager.Instance.PlaySoundAndForget (explodeGroupName, tVol, tPitch, tDelay);
		}
		if (haveCrackleSound)
		{
			float tVol = Random.Range (crackleVolMin, crackleVolMax);
			float tPitch = Random.Range (cracklePitchMin, cracklePitchMax);
			// Crackle takes crackleDelayTime as its delay, while the explode sound above uses 0.
			float tDelay = crackleDelayTime;
			soundManager.Instance.PlaySoundAndForget (crackleGroupName, tVol, tPitch, tDelay);
		}
	}
}
