/*
 * Blinks a face mesh by swapping its material's main texture on a timer. Start caches the Animator
 * and starts an endless coroutine. Every five seconds the coroutine plays two quick blinks using
 * three textures from TexTureList. SetFace must supply the renderer, and the list must hold at
 * least three textures before the first blink, or the texture swap throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CatEyeAnimation : MonoBehaviour
{
    private Animator animator;
    private MeshRenderer CatHead;

    public List<Texture> TexTureList = new List<Texture>();


    // Use this for initialization
    public void Start()
    {
        animator = GetComponent<Animator>();

        StartCoroutine(EyesAni());
    }

    public void SetFace(MeshRenderer m_Face)
    {
        CatHead = m_Face;
    }

    private IEnumerator EyesAni()
    {
        while (true)
        {
            yield return new WaitForSeconds(5.0f);

            // Two passes of five 0.05 s steps give two blinks of about 0.25 s each, back to back.
            for (int z = 0; z < 2; ++z)
            {
                for (int i = 0; i < 5; ++i)
                {
                    yield return new WaitForSeconds(0.05f);
                    // Steps 0 to 4 map to textures 0, 1, 2, 1, 0, so the eye closes and reopens
                    // through the same frames.
                    switch (i)
                    {
                        case 0:
                        case 4:
                            CatHead.material.mainTexture = TexTureList[0];                    //open to half
                            break;
                        case 1:
                        case 3:
                            CatHead.material.mainTexture = TexTureList[1];                    //half
                            break;
                        case 2:
                            CatHead.material.mainTexture = TexTureList[2];                    //close
                            break;
                    }

                }

            }

        }
    }
}
