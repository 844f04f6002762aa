/*
 * Empty Unity component that holds an unassigned ParticleSystem field and does nothing at Start.
 */
using UnityEngine;

public class TCParticleSystem : MonoBehaviour {

	ParticleSystem ps;

	void Start () {
	
	}
	
}
