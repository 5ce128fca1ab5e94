/*
 * Runs the intro screen. It plays the intro music, fades the logo and background in, and opens the
 * main menu once the fade is complete and the music has stopped. Touches arrive through the shared
 * InputController: the first one reveals a pulsing prompt text, and a second one stops the music
 * and opens the menu at once. The loading flag lets only one of these paths call PlayMenu.
 */
using System.Collections;
using Assets.Scripts.Core;
using Assets.Scripts.FX;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour, IInputListener
{
    public AudioClip IntroAudio;
    public Image LogoImage;

    public Image BackgroundImage;
    public Text TouchAgainText;

    public float FadeSpeed = 0.1f;
    public int DrawDepth = -1000;

    /// <summary>
    /// Starts at 0, so the logo and background begin fully transparent.
    /// </summary>
    private float alpha;
    private int fadeDirection = 1;
    private float alphaTouchText = 0.3f;
    private int fadeDirectionTouchText = 1;

    private bool started = false;
    private bool loading = false;
    void Start()
    {
        MusicManager.Instance.PlayEspecificMusic(IntroAudio);
        // Update stays idle for the first second; TouchDown is not gated by this flag.
        StartCoroutine(Wait(1f, () => { started = true; }));
        InputController.Instance.AddListener(this, 0);

    }

    void OnDestroy()
    {
        // Removed with the same arguments used in Start, so the controller drops this listener
        // when the object goes away.
        InputController.Instance.RemoveListener(this, 0);
    }

    void Update()
    {
        if (!started)
        {
            return;
        }

        if (TouchAgainText.gameObject.activeInHierarchy)
        {
            // The prompt's alpha bounces between 0.3 and 1 at 2 units per second, so each half of
            // the pulse takes about 0.35 s.
            if (alphaTouchText >= 1)
            {
                fadeDirectionTouchText = -1;
            }
            else if (alphaTouchText <= 0.3f)
            {
                fadeDirectionTouchText = 1;
            }
            alphaTouchText += fadeDirectionTouchText * 2 * Time.deltaTime;
            alphaTouchText = Mathf.Clamp01(alphaTouchText);
            TouchAgainText.color = new Color(TouchAgainText.color.r, TouchAgainText.color.g, TouchAgainText.color.b, alphaTouchText);
        }

        // The menu opens only when both the fade has reached full opacity and the intro music is
        // no longer playing.
        if (alpha >= 1)
        {
            if (!loading && !MusicManager.Instance.IsCurrentMusicIsPlaying())
            {
                GameManager.Instance.PlayMenu();
                loading = true;
            }
        }
        else
        {
            // At the default FadeSpeed of 0.1 per second, the fade takes 10 seconds to reach full
            // opacity.
            alpha += fadeDirection * FadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);

            LogoImage.color = new Color(LogoImage.color.r, LogoImage.color.g, LogoImage.color.b, alpha);
            BackgroundImage.color = new Color(BackgroundImage.color.r, BackgroundImage.color.g, BackgroundImage.color.b, alpha);
        }
    }

    IEnumerator Wait(float secondsToWait, UnityAction callback)
    {
        yield return new WaitForSeconds(secondsToWait);
        callback();
    }

    public void TouchDown(Vector2 pos)
    {
        // Stops more taps, and Update, from calling PlayMenu again while it is loading.
        if (loading)
        {
            return;
        }

        if (TouchAgainText.gameObject.activeInHierarchy)
        {
            // The music is stopped here because this path skips waiting for it to end.
            MusicManager.Instance.StopCurrentMusic();
            GameManager.Instance.PlayMenu();
            loading = true;
        }
        else
        {
            // The text's current content is used as a lookup key and replaced by the localized
            // string. This branch runs only while the prompt is inactive, and the prompt is
            // activated right after.
            TouchAgainText.text = LangProvider.GetText(TouchAgainText.text);
            TouchAgainText.gameObject.SetActive(true);
        }
    }

    public void TouchUp(Vector2 pos)
    {
    }


    public void TouchMoved(Vector2 initialPos, Vector2 newPos)
    {
    }

    public void TouchCanceled()
    {
    }
}
