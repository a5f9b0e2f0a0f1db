/*
 * Fades the sprite by 0.0125 alpha per frame, about 80 frames from full opacity, then destroys the
 * object once alpha drops below zero.
 */
using UnityEngine;

public class StartGateScript : MonoBehaviour
{
    SpriteRenderer GateSprite;
    float FadeoutSpeed = 0.0125f;
    void Start()
    {
        GateSprite = gameObject.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (GateSprite.color.a >= 0)
        {
            GateSprite.color -= new Color(0, 0, 0, FadeoutSpeed);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
