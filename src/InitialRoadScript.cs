/*
 * Moves the starting road 18 units back along Z at start, then hides it four seconds after the
 * game first reports it has started.
 */
using UnityEngine;

public class InitialRoadScript : MonoBehaviour
{
    void Start()
    {
        transform.position = Vector3.back * 18;
    }

    bool isInitialized = false;
    void Update () {
		if(!isInitialized && GameManager.Instance.IsGameStarted)
        {
            // Set before scheduling, so later frames never queue Disable again.
            isInitialized = true;
            Invoke("Disable", 4f);
        }
	}

    void Disable()
    {
        gameObject.SetActive(false);
    }
}
