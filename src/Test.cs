using UnityEngine;

public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("New Path 1"), "time", 20, "easeType", iTween.EaseType.linear));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
