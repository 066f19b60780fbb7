/*
 * Drives a full-screen Image mask. Fading in raises alpha by 0.03 per frame until it reaches 1,
 * then loads fadeScene asynchronously. Fading out lowers alpha back to 0.1 and moves the mask to
 * the first sibling. alpha is shared by both coroutines, so each one continues from wherever the
 * other left it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Fader : MonoBehaviour
{

    [HideInInspector]
    public string fadeScene;

    private AsyncOperation ao;

    /// <summary>
    /// Starts at 0.1, the same floor that fade-out stops at.
    /// </summary>
    [HideInInspector]
    public float alpha = 0.1f;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 启动图片淡入
    /// </summary>
    public void StartButtonClick()
    {
        StartCoroutine(ImageFadeIn());
    }
    /// <summary>
    /// 启动图片淡出
    /// </summary>
    public void StartFadeOut()
    {
        StartCoroutine(ImageFadeOut());
    }
    /// <summary>
    /// 异步加载等待
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitLoadingTime()
    {
        // fadeScene must be set before fade-in reaches full alpha, because that is when the load
        // begins.
        ao = SceneManager.LoadSceneAsync(fadeScene);
        yield return ao;
    }
    /// <summary>
    /// 图片淡出
    /// </summary>
    /// <returns></returns>
    IEnumerator ImageFadeOut()
    {
        Image fadeMask = transform.GetComponent<Image>();

        while (true)
        {
            alpha -= 0.03f;
            fadeMask.color = new Color(fadeMask.color.r, fadeMask.color.g, fadeMask.color.b, alpha);
            // Starting from 1, this takes about 30 frames, since 0.9 / 0.03 is 30.
            if (alpha > 0.1) yield return null;
            else
            {
                // Under a Canvas the first sibling is drawn first, so the mask ends up behind the
                // other UI.
                transform.SetAsFirstSibling();
                yield break;
            }
        }
    }
    /// <summary>
    /// 图片淡入
    /// </summary>
    /// <returns></returns>
    IEnumerator ImageFadeIn()
    {
        Image fadeMask = transform.GetComponent<Image>();

        while (true)
        {
            alpha += 0.03f;
            fadeMask.color = new Color(fadeMask.color.r, fadeMask.color.g, fadeMask.color.b, alpha);
            // Starting from 0.1, this takes about 30 frames to reach 1.
            if (alpha < 1) yield return null;
            else
            {
                // The scene load runs as its own coroutine, so the mask stays fully opaque while
                // it loads.
                StartCoroutine(WaitLoadingTime());
                yield break;
            }
        }
    }
}
