using UnityEngine;

public class ScaleBG : MonoBehaviour
{
    float _aspec;

    private void Awake()
    {
        _aspec = Camera.main.aspect;
        _scale_BG();
    }

    void Update()
    {
        if (_aspec != Camera.main.aspect)
        {
            _aspec = Camera.main.aspect;
            _scale_BG();
        }
    }

    void _scale_BG()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (transform.localScale != Vector3.one)
        {
            transform.localScale = Vector3.one;
        }
        Vector3 ls = transform.localScale;

        float spriteHeight = sr.bounds.size.y; //sprite height in Unit
        float spriteWidth = sr.bounds.size.x;   //sprite width in Unit

        float worldScreenHeight = Camera.main.orthographicSize * 2; //get world height
        float worldScreenWidth = worldScreenHeight * Screen.width / Screen.height;  //get world width

        //rescale sprite
        ls.y = worldScreenHeight / spriteHeight;    //set sprite height
        ls.x = worldScreenWidth / spriteWidth;    //set sprite width

        transform.localScale = ls;
    }
}
