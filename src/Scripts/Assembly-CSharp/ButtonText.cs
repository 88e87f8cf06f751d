using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ButtonText : MonoBehaviour,IAnimatorStateEnterHandler,IAnimatorStateExitHandler
{
	private TMP_Text m_text;
	
	private TMP_Text text
	{
		get { return m_text ? m_text : m_text = GetComponent<TMP_Text>(); }
	}

	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.IsName("Pressed"))
		{
			// Each Replace reassigns the whole string, so the three swaps run one after another on
			// the updated text.
			text.text = text.text.Replace('H','a');
			text.text = text.text.Replace('O','b');
			text.text = text.text.Replace('I','c');
		}
	}

	public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.IsName("Pressed"))
		{
			text.text = text.text.Replace('a','H');
			text.text = text.text.Replace('b','O');
			text.text = text.text.Replace('c','I');
		}
	}
}
