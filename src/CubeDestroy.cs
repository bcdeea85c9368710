using UnityEngine;

public class CubeDestroy : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Wall")
        {
            // The first contact with anything tagged Wall removes this object; other tags are
            // ignored.
            Destroy(gameObject);
        }
    }
}
