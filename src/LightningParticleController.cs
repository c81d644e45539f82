/*
 * Destroys the bolt's own GameObject when StartDestroy is called.
 */
using UnityEngine;

public class LightningParticleController : MonoBehaviour {

    public void StartDestroy()
    {
        Destroy(gameObject);
    }
	
}
