/*
 * Runs a round of a fixed number of shots. Rings report results through AddPoints, FillSlider and
 * MarkShotImage, and each marked shot starts a delayed cycle that advances the shot counter, fires
 * any matching shot-numbered events and, at numberOfShots, ends the round. Ending waits a delay,
 * hands the score to OnRoundFinish subscribers or else invokes onGameExit, then fills and shows
 * the planet or arcade score canvas chosen by SetIsForPlanet. OnEnable resets the counters,
 * slider, shot images and sort orders for a new round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LimitedShotGameManager : MonoBehaviour
{
    //Targets
    [Header("Targets")]

    [SerializeField]
    private ScaleToTargetScale[] targetsToScale;

    [SerializeField]
    private float scaleAmount = 0.8f;

    /// <summary>
    /// Renderers whose sorting order is put back to startSortOrder on enable and whenever
    /// ResetRenderSortOrders is called.
    /// </summary>
    [SerializeField]
    private SpriteRenderer[] spriteRenderers;

    [SerializeField]
    private int startSortOrder;

    //Scoring

    [SerializeField]
    private Slider pointSlider;

    [SerializeField]
    private Text pointText;

    [SerializeField]
    private GameObject PlanetScoreCanvasObject;
    [SerializeField]
    private GameObject ArcadeScoreCanvasObject;
    /// <summary>
    /// Shot slots indexed by currentShotNumber modulo their count, so extra shots wrap around: with
    /// 5 images the sixth shot (index 5) marks image 0. The array must not be empty when
    /// MarkShotImage runs.
    /// </summary>
    [SerializeField]
    private Image[] shotImages;

    [SerializeField]
    private Sprite hitSprite;

    [SerializeField]
    private Sprite startSprite;

    [SerializeField]
    private Sprite missSprite;

    

    [Header("Scoring")]
    [SerializeField]
    private int maxPoints = 100;

    [SerializeField]
    private float pointSliderFillSpeed = 0.5f;

    [SerializeField]
    [Tooltip("The delay between when one shot lands, and the shot counter is incremented")]
    private float cycleShotDelay = 1f;

    [SerializeField]
    private float fillDelay = 1f;

    [Header("Shots")]
    [SerializeField]
    private int numberOfShots = 5;

    [SerializeField]
    private float delayToEndGameAfterLastShot = 1f;

    [SerializeField]
    private ShotNumberEvent[] shotEvents;

    [SerializeField]
    private UnityEvent onShotHitUnityEvent;

    [SerializeField]
    private UnityEvent onShotMissedUnityEvent;

    [SerializeField]
    private UnityEvent onEnable;

    [SerializeField]
    private UnityEvent onGameExit;

    private bool isCurrentGameForPlanet;

    /// <summary>
    /// Counts finished shot cycles from 0, and only ShotCycleCo raises it after its delay, so
    /// MarkShotImage always marks the slot of the shot that has just landed.
    /// </summary>
    private int currentShotNumber;

    private float currentPoints;
    /// <summary>
    /// Public so rings add their targets' coin values directly; shown on the score canvas at round
    /// end and reset on enable.
    /// </summary>
    public float currentGold;

    /// <summary>
    /// Handle of the running fill, kept so a newer fill can stop it first.
    /// </summary>
    private Coroutine fillSliderCoroutine;

    /// <summary>
    /// When OnRoundFinish has subscribers they receive the final points, and onGameExit is then not
    /// invoked at round end.
    /// </summary>
    public delegate void Round(float score);
    public event Round OnRoundFinish;

    //Resets scores and ring shot images
    private void OnEnable()
    {
        onEnable.Invoke();

        currentPoints = 0;

        currentShotNumber = 0;

        currentGold = 0;

        if (pointSlider)
        {
            pointSlider.value = 0;
        }
        
        foreach (Image im in shotImages)
        {
            im.sprite = startSprite;
        }
        ResetRenderSortOrders();

        pointText.text = "0";
    }

    public void AddPoints(int amount)
    {
        currentPoints += amount;
        // Concatenating with an empty string formats the float score as text.
        pointText.text = string.Empty + currentPoints;
        // A coroutine cannot start on an inactive object, so the slider fill is skipped while the
        // object is inactive. A fill already running is replaced, so the slider fills at its speed.
        if (pointSlider && gameObject.activeInHierarchy)
        {
            if (fillSliderCoroutine != null)
            {
                StopCoroutine(fillSliderCoroutine);
            }
            fillSliderCoroutine = StartCoroutine(FillScoreSliderCo());
        }
    }

    //Triggers the next cycle when ring lands
    public void CycleToNextShot()
    {
        // A coroutine needs an active object; while inactive the shot is not counted and no round
        // end follows from it.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ShotCycleCo());
        }
    }

    public void MarkShotImage(bool hit)
    {
        // The sprite is chosen before the delayed cycle increments the counter, so it lands on the
        // current shot's slot.
        shotImages[currentShotNumber % shotImages.Length].sprite = hit ? hitSprite : missSprite;

        if (hit)
        {
            onShotHitUnityEvent.Invoke();

        }
        else
        {
            onShotMissedUnityEvent.Invoke();
        }

        CycleToNextShot();
    }

    public void ResetRenderSortOrders()
    {
        foreach (SpriteRenderer sr in spriteRenderers)
        {
            sr.sortingOrder = startSortOrder;
        }
    }

    public void FillSlider()
    {
        if (pointSlider && gameObject.activeInHierarchy)
        {
            if (fillSliderCoroutine != null)
            {
                StopCoroutine(fillSliderCoroutine);
            }
            fillSliderCoroutine = StartCoroutine(FillScoreSliderCo());
        }
    }

    public void ScaleTargetsDown()
    {
        foreach (ScaleToTargetScale scaler in targetsToScale)
        {
            scaler.ScaleToTarget(scaleAmount);
        }
    }

    public void RevertTargetScales()
    {
        foreach (ScaleToTargetScale scaler in targetsToScale)
        {
            scaler.RevertToOriginalScale();
        }
    }


    private IEnumerator ShotCycleCo()
    {
        yield return new WaitForSeconds(cycleShotDelay);

        // Shot events are compared with the counter after the increment, so an event with
        // ShotNumber 1 fires once the first shot's delay has passed.
        currentShotNumber++;

        foreach (ShotNumberEvent se in shotEvents)
        {
            if (currentShotNumber == se.ShotNumber)
            {
                se.ShotUnityEvent.Invoke();
            }
        }

        // Equality means the round ends exactly once, when the counter reaches numberOfShots;
        // later marks push it past and do not end it again.
        if (currentShotNumber == numberOfShots)
        {
            HandleGameEnd();
        }

    }

    private IEnumerator FillScoreSliderCo()
    {
        yield return new WaitForSeconds(fillDelay);

        // currentPoints is a float, so this is a fractional ratio rather than integer division.
        float targetValue = currentPoints / maxPoints;

        // Only raises the slider, never lowers it, stepping by fillSpeed per second; the last step
        // can overshoot the target slightly.
        while (pointSlider.value < targetValue)
        {
            pointSlider.value += Time.deltaTime * pointSliderFillSpeed;

            yield return null;
        }
    }

    public void HandleGameEnd()
    {
        // Public as well as called from ShotCycleCo, so a round can also be ended directly.
        StartCoroutine(EndGameCo());
    }

    private IEnumerator EndGameCo()
    {
        yield return new WaitForSeconds(delayToEndGameAfterLastShot);

        if (OnRoundFinish != null)
        {
            OnRoundFinish(currentPoints);
        }
        else
        {
            onGameExit.Invoke();
        }
        // The canvas text is written before the canvas is activated; isCurrentGameForPlanet
        // defaults to false, which picks the arcade canvas.
        if(isCurrentGameForPlanet)
        {
            ScoreCanvas.Instance.scoreText.text = string.Empty + currentPoints;
            ScoreCanvas.Instance.goldText.text = string.Empty + currentGold;
            PlanetScoreCanvasObject.gameObject.SetActive(true);
        }
        else
        {
            ArcadeScoreCanvas.Instance.scoreText.text = string.Empty + currentPoints;
            ArcadeScoreCanvas.Instance.goldText.text = string.Empty + currentGold;
            ArcadeScoreCanvasObject.gameObject.SetActive(true);
        }

        // The PlayerPrefs flag, "false" when the key is missing, limits these prompts and the
        // achievement increment to the first planet round to end while it is unset.
        if (isCurrentGameForPlanet && PlayerPrefs.GetString("HasShownEndOfGamePrompt", "false") == "false")
        {
            PlayerPrefs.SetString("HasShownEndOfGamePrompt", "true");

            Instantiate(Resources.Load<GameObject>("AfterGamePromptCanvas"));

            AchievementManager.Instance.IncrementAchievement("Galactic Restoration Team Badge");
            Instantiate(Resources.Load<GameObject>("TrainingStampPromptCanvas"));
        }

        

    }

    /// <summary>
    /// Must be called before the round ends, since EndGameCo reads it to choose which score canvas
    /// to fill.
    /// </summary>
    public void SetIsForPlanet(bool forPlanet)
    {
        isCurrentGameForPlanet = forPlanet;
    }

    public void InvokeOnGameExit()
    {
        onGameExit.Invoke();
    }
}
