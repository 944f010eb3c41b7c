/*
 * Counts a UI text down from a set number of seconds, shown as minutes and seconds. Enabling
 * resets the time and pauses the count, so StartCountdown must be called before Update subtracts
 * frame time. Reaching zero stops the count and fires the end event once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CountdownText : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Time in seconds")]
    private float startTime;

    [SerializeField]
    private UnityEvent onTimeEnd;

    private Text timeText;
    private bool canCountdown = false;

    public float currentTime { get; set; } = 0f;
    
    public void StartCountdown()
    {
        canCountdown = true;
    }

    

    void Awake()
    {
        timeText = GetComponent<Text>();
    }

    void OnEnable()
    {
        canCountdown = false;
        currentTime = startTime;
        // Shows minutes and padded whole seconds: a start time of 125 gives 2:05, 59.6 gives 0:59.
        string formattedTime = string.Format("{0:0}:{1:00}", (int)(currentTime / 60), (int)(currentTime % 60));
        timeText.text = formattedTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (!canCountdown)
            return;

        currentTime -= Time.deltaTime;

        if(currentTime <= 0)
        {
            canCountdown = false;
            onTimeEnd.Invoke();
        }

        // Past zero, truncation still shows 0:00: -0.02 seconds gives 0 minutes and 0 seconds.
        string formattedTime = string.Format("{0:0}:{1:00}", (int)(currentTime / 60), (int)(currentTime % 60));
        timeText.text = formattedTime;
    }

    
}
