/*
 * Tracks one node in a tree of unlockables and saves its progress in PlayerPrefs under keys that
 * start with Identifier. The saved state moves from "Locked" to "WaitingToBeUnlocked" through
 * SetUnlockTimeStamp and to "Unlocked" through UnlockObject; nodes not available at start may
 * first pass through "WaitingToBeMadeAvailable", set by SetAvailableTimeStamp and left by
 * MakeAvailableForUnlock. OnEnable calls Initialize to rebuild flags, icons and button state from
 * those keys, and Update, for timed nodes only, drives the countdown and changes state once a
 * saved time passes. Unlocking a node makes its higher-tier node check again whether all of its
 * lower tiers are now unlocked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UnlockableObject : MonoBehaviour
{
    /// <summary>
    /// Built by CreateIdentifier from this name and the name of each higher-tier node; the key
    /// suffixes used with it are "State", "UnlockTime", "WaitTime", "AvailableTime" and
    /// "Available".
    /// </summary>
    [HideInInspector]
    public string Identifier
    {
        get;
        private set;
    }

    [Tooltip("Unlockable directly above this object in the unlockable chain")]
    [SerializeField] private UnlockableObject higherTierUnlockable;
    [Tooltip("All lower tiered objects that must be unlocked before this object is unlocked")]
    [SerializeField]  private UnlockableObject[] lowerTierUnlockables;

    /// <summary>
    /// Changing the link alters the Identifier, and so the saved keys, only when CreateIdentifier
    /// runs again.
    /// </summary>
    public UnlockableObject HigherTierUnlockable {
        get {
            return higherTierUnlockable;
        }
        set {
            higherTierUnlockable = value;
        }
    } 
    /// <summary>
    /// Public, and also set briefly during CheckUnlockedStatus while lower tiers are scanned.
    /// </summary>
    public bool IsUnlocked;
    public bool IsAvailable;
    /// <summary>
    /// Set once a timed wait is scheduled, restored or finished; while true, MakeButtonInteractable
    /// does nothing.
    /// </summary>
    public bool HasTimeStamp;

    [Header("Time-based Unlock Info")]
    [SerializeField] private Text timeCountdownText;
    public Button unlockButton;
    [SerializeField] private GameObject buildIcon;
    [SerializeField] private Sprite buildIconSprite;
    /// <summary>
    /// Without this flag Update returns at once and saved unlock times are not checked there.
    /// </summary>
    [SerializeField] private bool isTimeStampUnlocked = false;
    /// <summary>
    /// Taken from this same GameObject in Initialize; the timed paths need it present.
    /// </summary>
    private TimeStampUnlock timeStampUnlock;
    /// <summary>
    /// The one build icon for this node; AddToBuildIcons adds no second one while it is set.
    /// </summary>
    private ImageFill currentFillImage;

    [SerializeField] private bool addsBuildIcons;
    [Tooltip("UI Vertical layout group for fillable build icons on timestamp-unlocked objects")]
    [SerializeField] private VerticalLayoutGroup buildIconGroup;

    /// <summary>
    /// When false, Initialize stops at its availability check until a saved "Available" of "true"
    /// exists.
    /// </summary>
    [SerializeField] private bool availableForUnlockAtStart = true;

    [SerializeField] private UnityEvent onEnableUnityEvent;
    [SerializeField] private UnityEvent onNotAvailableUnityEvent;
    [SerializeField] private UnityEvent onAvailableTimeStampSetUnityEvent;
    /// <summary>
    /// Raised by MakeAvailableForUnlock and by Initialize when a saved available state is restored.
    /// </summary>
    [SerializeField] private UnityEvent onAvailableUnityEvent;
    [SerializeField] private UnityEvent onUnlockTimeStampSetUnityEvent;
    [SerializeField] private UnityEvent onUnlockUnityEvent;

    public delegate void Unlock();
    public event Unlock OnUnlock;
    public event Unlock OnUnlockTimeSet;
    public event Unlock OnAvailable;

    /// <summary>
    /// Sets all three flags and saves "Unlocked", then raises the UnityEvent, the OnUnlock event
    /// and the parent check, in that order.
    /// </summary>
    public void UnlockObject() {
        IsUnlocked = true;
        HasTimeStamp = true;
        IsAvailable = true;
        PlayerPrefs.SetString(Identifier + "State", "Unlocked");
        print("setting " + Identifier + " to Unlocked");
        onUnlockUnityEvent.Invoke();

        if (OnUnlock != null) {
            OnUnlock();
        }

        // The parent may unlock in turn, so one unlock can climb the whole chain.
        if (HigherTierUnlockable) {
            HigherTierUnlockable.CheckUnlockedStatus();
        }

        // destroy build icons
        if (currentFillImage) {
            Destroy(currentFillImage.gameObject);
            currentFillImage = null;
        }
    }

    /// <summary>
    /// The state is saved before GetSecondsLeft runs, because that method picks the UnlockTime or
    /// AvailableTime key by the saved state; the time is stored with DateTime.ToString and read
    /// back through TimeStampUnlock.
    /// </summary>
    public void SetUnlockTimeStamp(DateTime time, float waitTime) {
        HasTimeStamp = true;

        PlayerPrefs.SetString(Identifier + "UnlockTime", time.ToString());
        // waitTime is kept as the total length of the wait for the build icon.
        PlayerPrefs.SetFloat(Identifier + "WaitTime", waitTime);
        PlayerPrefs.SetString(Identifier + "State", "WaitingToBeUnlocked");
        print("setting " + Identifier + " to Waiting to Be Unlocked");
        int seconds = GetSecondsLeft();
        if (addsBuildIcons) {
            AddToBuildIcons(buildIcon, seconds);
        }
        unlockButton.interactable = false;

        onUnlockTimeStampSetUnityEvent.Invoke();

        if (OnUnlockTimeSet != null) {
            OnUnlockTimeSet();
        }
    }

    public void SetAvailableTimeStamp(DateTime time) {
        PlayerPrefs.SetString(Identifier + "AvailableTime", time.ToString());
        // The wait is measured from now: a time 90 seconds ahead stores 90.
        float waitTime = (float)(time - DateTime.Now).TotalSeconds;

        PlayerPrefs.SetFloat(Identifier + "WaitTime", waitTime);
        PlayerPrefs.SetString(Identifier + "State", "WaitingToBeMadeAvailable");
        print("setting " + Identifier + " to WaitingToBeMadeAvailable");

        int seconds = GetSecondsLeft();
        if (addsBuildIcons) {
            AddToBuildIcons(buildIcon, seconds);
        }

        onAvailableTimeStampSetUnityEvent.Invoke();
    }

    /// <summary>
    /// The sprite comes from a ShopItemInfo at Resources "Species/" plus this object's name, or
    /// buildIconSprite when none loads. The build time is the saved WaitTime when it is nonzero,
    /// otherwise seconds: with 600 saved and 200 left it gets 600.
    /// </summary>
    public void AddToBuildIcons(GameObject newIcon, float seconds) {
        if (currentFillImage != null) {
            return;
        }

        GameObject go = Instantiate<GameObject>(newIcon, buildIconGroup.transform);
        currentFillImage = go.GetComponent<ImageFill>();

        if (currentFillImage) {
            Sprite image = null;

            if (Resources.Load<ShopItemInfo>("Species/" + gameObject.name) != null) {
                image = Resources.Load<ShopItemInfo>("Species/" + gameObject.name).Sprite;
            }

            currentFillImage.SetImage(image != null ? image : buildIconSprite);

            currentFillImage.SetBuildTime(PlayerPrefs.GetFloat(Identifier + "WaitTime", 0) != 0 ? PlayerPrefs.GetFloat(Identifier + "WaitTime", 0) :  seconds);
        }

        // The layout group is marked for rebuild so the new child gets placed.
        LayoutRebuilder.MarkLayoutForRebuild(buildIconGroup.transform as RectTransform);
    }

    /// <summary>
    /// Returns false only when some lower-tier node is still locked.
    /// </summary>
    public bool CheckUnlockedStatus() {
        // It can be called on a parent before that parent's own Initialize has run, so the key
        // prefix is built on demand.
        if(string.IsNullOrEmpty(Identifier))
        {
            CreateIdentifier();        
        }

        if(IsUnlocked)
        {
            return true;
        }

        // Either the saved state already says "Unlocked", or this is a timed node whose saved
        // unlock time has passed.
        if( (!IsUnlocked && PlayerPrefs.GetString(Identifier + "State", "Locked") == "Unlocked") ||
            (isTimeStampUnlocked && PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeUnlocked" && timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(Identifier + "UnlockTime",string.Empty))) ) 
        {
            print("unlocking bc timestamp has passed on: " + Identifier + " " + gameObject.name);
            UnlockObject();
            return true;
        }

        // if lower tier unlockables exist
        if(lowerTierUnlockables.Length > 0)
        {
            // set unlocked to true and start checking for false.
            IsUnlocked = true;

            // The first locked lower tier clears the flag: with three lower tiers and the second
            // still locked, the result is false.
            foreach(UnlockableObject u in lowerTierUnlockables)
            {
                if(!u.IsUnlocked)
                {
                    IsUnlocked = false;
                    return false;
                }
            }
        }

        // The flag is still set here only when every lower tier is unlocked, so this saves the
        // state and continues up the chain.
        if(IsUnlocked)
        {
            UnlockObject();
        }

        return true;
    }

    /// <summary>
    /// Leaves the button alone for nodes already timed or unlocked.
    /// </summary>
    public void MakeButtonInteractable() {
        if (!HasTimeStamp && !IsUnlocked) {
            unlockButton.interactable = true;
        }
    }

    public void MakeAvailableForUnlock() {
        IsAvailable = true;
        // Initialize reads this key for nodes not available at start.
        PlayerPrefs.SetString(Identifier + "Available", "true");
        PlayerPrefs.SetString(Identifier + "State", "Locked");
        // Emptied, so Update does not make the node available again on every frame.
        PlayerPrefs.SetString(Identifier + "AvailableTime", string.Empty);
        print("setting " + Identifier + " to Locked");

        // The icon for the availability wait is removed.
        if (currentFillImage) {
            Destroy(currentFillImage.gameObject);
            currentFillImage = null;
        }
        onAvailableUnityEvent.Invoke();

        if (OnAvailable != null) {
            OnAvailable();
        }
    }

    /// <summary>
    /// Rereads the saved state each frame, so a timed wait finishes without any call from outside.
    /// </summary>
    private void Update() {
        
        if (!isTimeStampUnlocked) {
            return;
        }

        if(HasTimeStamp || IsUnlocked) {
            unlockButton.interactable = false;
        }

        if (!IsUnlocked) {
            // While waiting, the icon fill and the countdown are refreshed from the seconds left.
            if (PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeUnlocked" || PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeMadeAvailable") {
                HasTimeStamp = true;
                if (currentFillImage) {
                    currentFillImage.SetCurrentFill(GetSecondsLeft());
                }
                ShowTimeLeft();
            }

            // The availability branch also runs for the "Locked" state. With an empty
            // AvailableTime, as MakeAvailableForUnlock leaves it, CheckIfTimeStampHasPassed
            // returns false, so nothing happens.
            if (PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeUnlocked" && timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(Identifier + "UnlockTime", string.Empty))) {
                UnlockObject();
            }
            else if (PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeMadeAvailable" || PlayerPrefs.GetString(Identifier + "State", "Locked") == "Locked") {
                if (timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(Identifier + "AvailableTime", string.Empty))) {
                    MakeAvailableForUnlock();
                }
            }
        }
    }

    /// <summary>
    /// Reads the UnlockTime key while waiting to unlock and the AvailableTime key otherwise; past
    /// times count as zero.
    /// </summary>
    private int GetSecondsLeft() {
        string timeString = PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeUnlocked" ? PlayerPrefs.GetString(Identifier + "UnlockTime", string.Empty) : PlayerPrefs.GetString(Identifier + "AvailableTime", string.Empty);

        TimeSpan timespan = timeStampUnlock.GetTimeSpanLeft(timeString);

        // The whole wait counts: 1h 2m 5s reads as 3725 seconds.
        return (int)timespan.TotalSeconds;
    }

    /// <summary>
    /// Nodes without a countdown label skip the display.
    /// </summary>
    private void ShowTimeLeft() {
        if (!timeCountdownText) {
            return;
        }

        string timeString = PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeUnlocked" ? PlayerPrefs.GetString(Identifier + "UnlockTime", string.Empty) : PlayerPrefs.GetString(Identifier + "AvailableTime", string.Empty);

        TimeSpan timespan = timeStampUnlock.GetTimeSpanLeft(timeString);

        // Shows all the minutes and the seconds: 1h 2m 5s shows as 62:05.
        string timeFormat = string.Format("{0:0}:{1:00}", (int)timespan.TotalMinutes, timespan.Seconds);

        timeCountdownText.text = timeFormat;
    }

    void Awake() {
    }

    /// <summary>
    /// The UnityEvent fires before the saved state is restored.
    /// </summary>
    void OnEnable() {
        onEnableUnityEvent.Invoke();

        Initialize();

        // Leaf nodes, the species, record themselves as the planet's latest species when unlocked;
        // the recorder is added on the first enable only.
        if (lowerTierUnlockables.Length == 0 && !GetComponent<OnUnlockSetLatestSpecies>()) {
            OnUnlockSetLatestSpecies setter = gameObject.AddComponent<OnUnlockSetLatestSpecies>();
            OnUnlock += setter.SetSpecies;
        }
    }

    /// <summary>
    /// Order matters here. timeStampUnlock and the Identifier are set first, as the saved keys read
    /// below need the Identifier and the calls below need both of them.
    /// </summary>
    void Initialize() {
        // Left unset when the GameObject has no TimeStampUnlock.
        if (GetComponent<TimeStampUnlock>()) {
            timeStampUnlock = GetComponent<TimeStampUnlock>();
        }

        CreateIdentifier();

        // A saved unlock time marks a timed wait even if the state has since moved on.
        if (PlayerPrefs.GetString(Identifier + "UnlockTime", string.Empty) != string.Empty) {
            HasTimeStamp = true;
        }

        if (!IsUnlocked) {
            if (PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeUnlocked" || PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeMadeAvailable") {
                HasTimeStamp = true;

                ShowTimeLeft();

                // Only one icon is made, even over repeated enables.
                if (addsBuildIcons && !currentFillImage) {
                    AddToBuildIcons(buildIcon, GetSecondsLeft());
                }
            }
        }

        // determine if this object is available at startup;
        if (!availableForUnlockAtStart && PlayerPrefs.GetString(Identifier + "Available", "false") == "false") {
            // Returning here leaves the button, the countdown and a saved "Unlocked" state
            // unapplied until the node is made available.
            onNotAvailableUnityEvent.Invoke();
            return;
        }
        else if (!availableForUnlockAtStart && PlayerPrefs.GetString(Identifier + "Available", "false") == "true") {
            // Setting HasTimeStamp here stops MakeButtonInteractable from turning the button on.
            HasTimeStamp = true;
            onAvailableUnityEvent.Invoke();
        }

        print(Identifier + " is " + PlayerPrefs.GetString(Identifier + "State", "Locked"));

        if (unlockButton) {
            // Only a "Locked" state leaves the button as it is.
            if (PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeUnlocked" || 
                PlayerPrefs.GetString(Identifier + "State", "Locked") == "Unlocked" ||
                PlayerPrefs.GetString(Identifier + "State", "Locked") == "WaitingToBeMadeAvailable") {
                unlockButton.interactable = false;
            }
        }

        if (timeCountdownText) {
            // The label keeps its current visibility only during a wait; otherwise it is hidden.
            if (PlayerPrefs.GetString(Identifier + "State", "Locked") == "Unlocked" ||
                PlayerPrefs.GetString(Identifier + "State", "Locked") == "Locked") {
                timeCountdownText.gameObject.SetActive(false);
            }
        }

        if (PlayerPrefs.GetString(Identifier + "State", "Locked") == "Unlocked") {
            // Restoring an unlock repeats the whole UnlockObject path, events and parent check
            // included.
            UnlockObject();
        }
    }

    /// <summary>
    /// Walks up through every higher-tier node: "Fox" under "Forest" under "Earth" gives
    /// "FoxForestEarth". Renaming or moving any node in that chain changes the keys, so progress
    /// saved under the old keys is no longer found.
    /// </summary>
    void CreateIdentifier() {
        // create unlockable identifier (for playerprefs)
        Identifier = gameObject.name;
        UnlockableObject u = this;

        while (u.HigherTierUnlockable != null) {
            u = u.HigherTierUnlockable;
            Identifier += u.gameObject.name;
        }
    }
}
