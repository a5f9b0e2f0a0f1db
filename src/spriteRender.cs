using UnityEngine;

public class spriteRender : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Logs the size of the object named "Square"; if it is missing, the GetComponent call
        // throws.
        SpriteRenderer sr = GameObject.Find("Square").GetComponent<SpriteRenderer>();
        Debug.Log("四角のサイズは " + sr.bounds.size + " です");
        Debug.Log("四角の横の長さは " + sr.bounds.size.x + " です");
        Debug.Log("四角の縦の長さは " + sr.bounds.size.y + " です");

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
