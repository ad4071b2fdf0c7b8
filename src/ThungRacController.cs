using UnityEngine;

public class ThungRacController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Unity calls this only if a collider is a trigger and either object has a Rigidbody.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        
    }
}
