/*
 * At Start, turns its GameObject off and on, rerunning components' OnDisable and OnEnable.
 */
using UnityEngine;

public class OnEnbleSetActive : MonoBehaviour
{
	
	void Start ()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    void Update()
    {
        
    }
    
}
