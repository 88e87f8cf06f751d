/*
 * Handles the Escape (Android back) key with one persistent instance and a stack of callbacks that
 * screens push when opened and pop when closed. A back press runs the top callback without popping
 * it, so the callback or its screen must call PopStack itself. With an empty stack, the Android
 * activity is moved to the background through moveTaskToBack.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoodleBackHandler : MonoBehaviour
{

    public delegate void BackDelegate();
    private Stack<BackDelegate> backStack;

    public static NoodleBackHandler instance;

	/// <summary>
	/// Callers turn this off to ignore back presses, for example while an animation runs.
	/// </summary>
	public bool backEnabled = true;

    void InitBackHandler()
    {
        instance = this;
        backStack = new Stack<NoodleBackHandler.BackDelegate>();
    }

    public void PushToBackStack(BackDelegate newDelegate)
    {
        backStack.Push(newDelegate);

        Debug.LogError("PUSH back stack: " + newDelegate + backStack.Count);
    }

    public BackDelegate PeekBackStack()
    {
        if (backStack.Count > 0)
        {
            return backStack.Peek();
        }
        return null;
    }

    private void BackPressed()
    {
        Debug.Log("BackPressed: " + backStack.Count);
        if (backStack.Count > 0)
        {
            BackDelegate del = backStack.Peek();
            if (del != null)
            {
                del();
            }

        }
    }

    public void ClearStack()
    {
        backStack.Clear();
    }

    public void PopStack()
    {
        if (backStack.Count > 0)
        {
            backStack.Pop();
        }
        Debug.Log("POP back stack: " + backStack.Count);
    }

    void Awake()
    {
        // The first instance survives scene loads and becomes the static instance; any later copy
        // destroys its own object, so only one stack exists.
        DontDestroyOnLoad(gameObject);

        if (instance == null)
            InitBackHandler();
        else
            Destroy(gameObject);
    }

    void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (backEnabled)
            {
                if (backStack.Count == 0)
                {
                    using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
                        activity.Call<bool>("moveTaskToBack", true);
                }
                else
                    BackPressed();
            }
        }
    }
}
