using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void LoadVideo()
    {
    }

    // Use this for initialization
    void Start()
    {
      
    }


    // Update is called once per frame
    void Update()
    {
    }
}
