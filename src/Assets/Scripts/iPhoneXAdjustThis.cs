/*
 * On iPhone X, adds the configured offsets to this object's position and scale and resizes an
 * optional RectTransform; elsewhere, moves an optional localPos transform to Y 3.1.
 */
using UnityEngine;

public class iPhoneXAdjustThis : MonoBehaviour {

	public Vector3 position = Vector3.zero, scale = Vector3.zero;
    public Transform localPos = null;
    public RectTransform rectTransform;
    public float rtWidth;
    public float rtHeight;
    
	void Start () {
		if(Platform.isiPhoneX()){
			transform.localPosition += position;
			transform.localScale += scale;
		    if (rectTransform != null)
		    {
		      rectTransform.sizeDelta = new Vector2(rtWidth, rtHeight);  
		    }
		}else if(localPos != null){
		    localPos.localPosition = localPos.localPosition.MoveYTo(3.1f);
		}
	}
}
