/*
 * Restarts every particle system on an object and its children by stopping and then playing each
 * one.
 */
using UnityEngine;

public class ParticleHelper
{
	
	public static void ResetAllParticles(GameObject obj){
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in particles){
			p.Stop();
			p.Play();
		}
	}
}
