/*
 * Plays a one-shot text effect as a chain of coroutines. The object grows from zero scale, pulses
 * the material's _GlowOuter, sweeps _LightAngle, then slides out and destroys itself. Each stage
 * starts the next when it ends, so the fields only set speeds and repeat counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextMeshAnim : MonoBehaviour
{
    public Material mat;
    public float appearVelocity;
    public float dissapearVelocity;
    public float dissapearStartVelocity;
    public int dissapearStartMove;
    public int lightCycletimes;
    public float lightVelocity;
    public int glowCycleTimes;
    public float glowVelocity;
    private Vector3 InitialScale;
    private RectTransform rect;



    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
        InitialScale = transform.localScale;
        // Scale is zeroed after saving it so Appear can grow it back, and that loop stops once x
        // scale reaches 1.
        transform.localScale = new Vector3(0, 0, 0);
        StartCoroutine(Appear());
        mat.SetFloat("_LightAngle",0);

    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator Appear()
    {
        while (transform.localScale.x < 1)
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, InitialScale, Time.deltaTime * appearVelocity);
            yield return null;
        }

        StartCoroutine(Glow());
    }

    IEnumerator Glow()
    {
        for (int i = 0; i < glowCycleTimes; i++)
        {
            // Each cycle raises _GlowOuter to 1 and lowers it back to 0 at glowVelocity per
            // second.
            while (mat.GetFloat("_GlowOuter") < 1)
            {
                mat.SetFloat("_GlowOuter", Mathf.MoveTowards(mat.GetFloat("_GlowOuter"), 1, Time.deltaTime * glowVelocity));
                yield return null;
            }

            while (mat.GetFloat("_GlowOuter") > 0)
            {
                mat.SetFloat("_GlowOuter", Mathf.MoveTowards(mat.GetFloat("_GlowOuter"), 0, Time.deltaTime * glowVelocity));
                yield return null;
            }
        }




        StartCoroutine(MoveLightAngle());
    }

    IEnumerator MoveLightAngle()
    {
        for (int i = 0; i < lightCycletimes; i++)
        {

            while (mat.GetFloat("_LightAngle") < 6.28f)
            {
                mat.SetFloat("_LightAngle", Mathf.MoveTowards(mat.GetFloat("_LightAngle"), 6.28f, Time.deltaTime * lightVelocity));
                yield return null;
            }
            // Reset to 0 so every cycle sweeps from 0 to 6.28 again.
            mat.SetFloat("_LightAngle", 0);
        }
        StartCoroutine(DisAppear());

    }

    IEnumerator DisAppear()
    {
        // First the x position eases toward dissapearStartMove, stopping within 0.05 of it.
        while (rect.anchoredPosition.x > dissapearStartMove + 0.05f)
        {

            rect.anchoredPosition = Vector2.LerpUnclamped(rect.anchoredPosition, new Vector2(dissapearStartMove, rect.anchoredPosition.y), Time.deltaTime * dissapearStartVelocity);
            yield return null;
        }

        while (rect.anchoredPosition.x < 899.95f)
        {

            // Each frame moves x by minus dissapearStartMove times deltaTime times
            // dissapearVelocity. With dissapearStartMove -50, velocity 10 and a 0.02 s frame, x
            // gains 10 per frame until it passes 899.95.
            rect.anchoredPosition = Vector2.LerpUnclamped(rect.anchoredPosition, new Vector2(rect.anchoredPosition.x - dissapearStartMove, rect.anchoredPosition.y), Time.deltaTime * dissapearVelocity);
            yield return null;
        }

        Destroy(gameObject);




    }
}
