/*
 * Turns pointer events into a SendMessage call on a target object, with an optional two-tap
 * confirmation, faded labels while disabled and, for FFButton buttons, a pressed look that swaps
 * characters in a second label while the pointer is held. OnPointerDown records the press and
 * changes the labels, exit and enter undo and redo that change while held, and click restores them
 * before calling trigger. trigger sends the message unless either disable flag is set or the
 * component itself is disabled. disable, DisableClick and enable set the flags, refade the labels
 * and cancel any pending confirmation.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class TWButton : InputEventHandler
{
    public bool FFButton = false;
    public TextMeshPro expression;
    /// <summary>
    /// Expression text saved on press so that exit and click can put it back.
    /// </summary>
    string oldFace;
    /// <summary>
    /// Set by a press and cleared by release or click; exit and enter only alter the labels while
    /// it is set.
    /// </summary>
    bool mouseDown = false;
    [Header("_-------------------------------------------------------------")]
    [Space(4)]

    public TextMeshPro text;

    public TextMeshPro alsoDisable;

    public BoxCollider collider;

    public GameObject target;

    public string message;

    public string argument;

    /// <summary>
    /// disable sets this together with m_disable and also turns off the collider; while it is set,
    /// no pointer handler does anything.
    /// </summary>
    public bool disabled = false;

    /// <summary>
    /// DisableClick sets only this flag: trigger is blocked and the labels fade, but press visuals
    /// still run and the collider stays on.
    /// </summary>
    public bool m_disable = false;

    public bool requireConfirmation = false;

    /// <summary>
    /// Set by the first trigger of a confirmation button, so the next trigger sends the message.
    /// </summary>
    bool confirming = false;

    /// <summary>
    /// Label text saved before confirmationText replaces it.
    /// </summary>
    string restoreText;

    public string confirmationText = string.Empty;

    public AudioClip customButtonNoise;

    public bool useDisabledStateArt = true;

    public bool audioOn = true;

    public Camera camera;

    /// <summary>
    /// Alpha targets used by fadeUp and fadeDown.
    /// </summary>
    public float enableFade = 1f, disableFade = 0.5f;

    // Use this for initialization
    void Awake()
    {
        if (text == null)
        {
            text = GetComponent<TextMeshPro>();
        }

        // Overwrites any collider assigned in the inspector; if there is no BoxCollider this is
        // null, which disable and enable tolerate.
        collider = GetComponent<BoxCollider>();
    }

    void Start()
    {
        updateDisabledState();
        // Needs an object tagged MainCamera; without one, GetComponent is called on null and
        // throws.
        camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        confirming = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void disable()
    {
        disabled = true;
        m_disable = true;
        updateDisabledState();
        restorePreConfirmButtonState();
        if (collider != null)
        {
            collider.enabled = false;
        }
    }

    public void DisableClick()
    {
        m_disable = true;
        updateDisabledState();
        restorePreConfirmButtonState();
    }

    public void enable()
    {
        disabled = false;
        m_disable = false;
        updateDisabledState();
        restorePreConfirmButtonState();
        if (collider != null)
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// Each fade cancels the label's running tween, so the m_disable check runs second and decides
    /// the final alpha of each label.
    /// </summary>
    private void updateDisabledState()
    {
        // Nothing fades without a text label or when useDisabledStateArt is off, even if
        // alsoDisable is assigned.
        if (text != null && useDisabledStateArt)
        {
            if (disabled)
            {
                fadeDown(text);
            }
            else
            {
                fadeUp(text);
            }

            if(m_disable)
            {
                fadeDown(text);
            }
            else
            {
                fadeUp(text);
            }

            if (alsoDisable != null)
            {
                if (disabled)
                {
                    fadeDown(alsoDisable);
                }
                else
                {
                    fadeUp(alsoDisable);
                }

                if(m_disable)
                {
                    fadeDown(alsoDisable);
                }
                else
                {
                    fadeUp(alsoDisable);
                }
            }
        }
    }



    public override void OnPointerDown(PointerEventData pointerInfo)
    {
        // enabled is the MonoBehaviour flag, so a disabled component ignores presses.
        if (FFButton && !disabled && enabled)
        {
            if (expression != null)
            {
                oldFace = expression.text;
                expression.text = "L";
            }
            // Assumes alsoDisable is assigned on FFButton buttons; exit and click apply these
            // three replacements in reverse.
            alsoDisable.text = alsoDisable.text.Replace('H', 'a');
            alsoDisable.text = alsoDisable.text.Replace('O', 'b');
            alsoDisable.text = alsoDisable.text.Replace('I', 'c');
            mouseDown = true;
        }
    }


    /// <summary>
    /// Undoes the pressed look when a held pointer leaves, but leaves mouseDown set so that
    /// re-entering applies it again.
    /// </summary>
    public override void OnPointerExit(PointerEventData pointerInfo)
    {
        if (mouseDown && FFButton && !disabled && enabled)
        {
            if (expression != null)
            {
                expression.text = oldFace;
            }
            alsoDisable.text = alsoDisable.text.Replace('a', 'H');
            alsoDisable.text = alsoDisable.text.Replace('b', 'O');
            alsoDisable.text = alsoDisable.text.Replace('c', 'I');
        }
    }

    public override void OnPointerEnter(PointerEventData pointerInfo)
    {
        if (mouseDown && FFButton && !disabled && enabled)
        {
            if (expression != null)
            {
                expression.text = "L";
            }
            alsoDisable.text = alsoDisable.text.Replace('H', 'a');
            alsoDisable.text = alsoDisable.text.Replace('O', 'b');
            alsoDisable.text = alsoDisable.text.Replace('I', 'c');
        }
    }

    /// <summary>
    /// Only clears mouseDown; labels changed by a press are restored by exit or click.
    /// </summary>
    public override void OnPointerUp(PointerEventData pointerInfo)
    {
        if (!disabled && enabled)
        {
            mouseDown = false;
        }
    }

    public override void OnPointerClick(PointerEventData pointerInfo)
    {
        if (FFButton && !disabled && enabled)
        {
            if (expression != null)
            {
                expression.text = oldFace;
            }
            alsoDisable.text = alsoDisable.text.Replace('a', 'H');
            alsoDisable.text = alsoDisable.text.Replace('b', 'O');
            alsoDisable.text = alsoDisable.text.Replace('c', 'I');
            mouseDown = false;
        }
        // Runs for every button, not only FFButton ones, and makes its own disabled checks.
        trigger();
    }


    void trigger()
    {
        if (!disabled && !m_disable && enabled)
        {
            bool doTheThing = true;
            // On the first tap of a confirmation button, the label shows confirmationText and
            // nothing is sent; the second tap finds confirming set and sends.
            if (requireConfirmation && !confirming)
            {
                confirming = true;
                doTheThing = false;
                restoreText = text.text;
                text.text = confirmationText;
            }
            if (doTheThing)
            {
                // Only an empty argument sends the message without a parameter; a null argument
                // takes the else branch.
                if (argument == string.Empty)
                {
                    target.SendMessage(message);
                }
                else
                {
                    target.SendMessage(message, argument);
                }
                Debug.Log("message==============" + message);
                // Puts the original label back after a confirmed send and clears confirming.
                restorePreConfirmButtonState();
            }
            // The tap sound plays on both the confirming tap and the sending tap, and is skipped
            // whenever customButtonNoise is assigned.
            if (audioOn && customButtonNoise == null)
                AUDIO.AudioManager.PlayUITapSound();
        }
    }

    void restorePreConfirmButtonState()
    {
        // The label is rewritten only while a confirmation is pending, so restoreText is never
        // applied before it has been saved.
        if (requireConfirmation && confirming)
        {
            text.text = restoreText;
        }
        confirming = false;
    }

    /// <summary>
    /// Cancels a pending confirmation when the object is deactivated, so the button comes back
    /// showing its normal label.
    /// </summary>
    void OnDisable()
    {
        restorePreConfirmButtonState();
    }

    /// <summary>
    /// Tweens only alpha toward enableFade over 0.2 seconds while keeping RGB; cancelling first
    /// leaves at most one tween on the label object.
    /// </summary>
    private void fadeUp(TextMeshPro PText)
    {
        LeanTween.cancel(PText.gameObject);
        LeanTween.value(PText.gameObject, PText.color, new Color(PText.color.r, PText.color.g, PText.color.b, enableFade), .2f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Color val) => { PText.color = val; });
    }

    /// <summary>
    /// Same as fadeUp, but toward disableFade.
    /// </summary>
    private void fadeDown(TextMeshPro PText)
    {
        LeanTween.cancel(PText.gameObject);
        LeanTween.value(PText.gameObject, PText.color, new Color(PText.color.r, PText.color.g, PText.color.b, disableFade), .2f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Color val) => { PText.color = val; });
    }
}
