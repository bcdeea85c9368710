/*
 * Attaches no behavior: Start and Update both have empty bodies.
 */
using UnityEngine;

public class StartGameController : MonoBehaviour
{
	
	void Start ()
    {
	}
	

	void Update ()
    {
        
    }
}
